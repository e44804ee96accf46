/*
 * Each test seeds the machine environment registry key with a path and an ArchangelCloak value,
 * runs Install or Uninstall on a fresh Installer, then reads the key back to check the outcome.
 */
using System.Collections;
using System.Configuration.Install;
using Microsoft.Win32;
using Xunit;

namespace Archangel.SetupCustomAction.Tests {
	public class InstallerTests {
		private const string KEY = @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment";

		private static Installer Machine(string path, string archangelCloak) {
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KEY)) {
				key.SetValue("path", path);
				// A null archangelCloak deletes the value, so a test can start as if nothing was
				// installed; passing false avoids an exception when it is already absent.
				if (archangelCloak == null) {
					key.DeleteValue("ArchangelCloak", false);
				} else {
					key.SetValue("ArchangelCloak", archangelCloak);
				}
			}
			return new Installer { Context = new InstallContext() };
		}

		private static object Read(string variable) {
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KEY)) {
				// GetValue returns null for a missing value, which the uninstall test asserts on.
				return key.GetValue(variable);
			}
		}

		[Fact]
		public void InstallMovesFolderToEndOfPath() {
			Installer installer = Machine(@"C:\Windows;/opt/Archangel;C:\Tools;", null);
			// The expected outcome shows the trailing slash and the path's trailing semicolon
			// dropped, and the folder moved to the end.
			installer.Context.Parameters["targetdir"] = "/opt/Archangel/";
			installer.Install(new Hashtable());
			Assert.Equal("/opt/Archangel", Read("ArchangelCloak"));
			Assert.Equal(@"C:\Windows;C:\Tools;/opt/Archangel", Read("path"));
		}

		[Fact]
		public void UninstallRemovesFolderAndVariable() {
			// /opt/Archangel2 shares a prefix with the recorded folder yet must survive, so
			// removal matches whole entries only.
			Machine(@"C:\Windows;/opt/Archangel2;/opt/Archangel;C:\Tools", "/opt/Archangel").Uninstall(null);
			Assert.Null(Read("ArchangelCloak"));
			Assert.Equal(@"C:\Windows;/opt/Archangel2;C:\Tools", Read("path"));
		}

		[Fact]
		public void UninstallWithoutInstallKeepsPath() {
			Machine(@"C:\Windows;C:\Tools", null).Uninstall(null);
			Assert.Equal(@"C:\Windows;C:\Tools", Read("path"));
		}
	}
}
