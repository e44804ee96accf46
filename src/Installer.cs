/*
 * Adds the setup target folder to the machine-wide PATH on install and removes it on uninstall,
 * remembering the folder in a machine environment variable. Install records the folder first, then
 * removes any existing entry for it before appending it again. Uninstall removes the entry using
 * that record and then deletes the record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Linq;

namespace Archangel.SetupCustomAction {

	[RunInstaller(true)]
	public partial class Installer : System.Configuration.Install.Installer {

		public Installer() {
			InitializeComponent();
		}


		private const string ARCHANGEL_CLOAK = "ArchangelCloak";

		public override void Install(System.Collections.IDictionary stateSaver) {
			string installPath = Context.Parameters["targetdir"];
			// strip trailing slash, so we can remove it from the path too if it exists
			installPath = installPath.Remove(installPath.Length - 1, 1);

			// This must come before the next line, which removes entries matching this new folder,
			// so reinstalling to the same folder doesn't add a duplicate.
			Environment.SetEnvironmentVariable(ARCHANGEL_CLOAK, installPath, EnvironmentVariableTarget.Machine);
			Environment.SetEnvironmentVariable("path", GetPathWithoutArchangelCloak() + ";" + installPath, EnvironmentVariableTarget.Machine);
			base.Install(stateSaver);
		}

		public override void Uninstall(System.Collections.IDictionary savedState) {
			// The PATH entry is removed before the record is cleared, because the lookup needs the
			// record.
			Environment.SetEnvironmentVariable("path", GetPathWithoutArchangelCloak(), EnvironmentVariableTarget.Machine);
			Environment.SetEnvironmentVariable(ARCHANGEL_CLOAK, null, EnvironmentVariableTarget.Machine);
			base.Uninstall(savedState);
		}

		private string GetPathWithoutArchangelCloak() {
				string installPath = Environment.GetEnvironmentVariable(ARCHANGEL_CLOAK, EnvironmentVariableTarget.Machine);
				string path = Environment.GetEnvironmentVariable("path", EnvironmentVariableTarget.Machine);
				// Only a whole entry preceded by ';' matches; the removed length covers the folder plus
				// that separator.
				int index = string.IsNullOrEmpty(installPath) ? -1 : (path + ";").IndexOf(";" + installPath + ";");
				if (index > -1) {
					// For example, path "A;C:\X;B" and folder "C:\X" give index 1, and Remove(1,
					// 5) leaves "A;B".
					path = path.Remove(index, installPath.Length + 1);
				}
			return path.TrimEnd(';');
		}


		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
