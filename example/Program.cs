// Stand-in for the Windows Installer: it hands the custom action its targetdir and runs it.
using System.Collections;
using System.Configuration.Install;

namespace Archangel.SetupCustomAction.Example {
	class Program {
		static void Main(string[] args) {
			Installer installer = new Installer { Context = new InstallContext() };
			if (args[0] == "install") {
				installer.Context.Parameters["targetdir"] = args[1];
				installer.Install(new Hashtable());
			} else {
				installer.Uninstall(null);
			}
		}
	}
}
