// Stand-in for the machine environment of Windows, which Mono keeps only on Windows. It keeps the
// variables in the registry key that Windows uses; Mono stores it under MONO_REGISTRY_PATH.
using System;
using Microsoft.Win32;

namespace Archangel.SetupCustomAction {
	static class Environment {
		private const string KEY = @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment";

		public static void SetEnvironmentVariable(string variable, string value, EnvironmentVariableTarget target) {
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KEY)) {
				// As on Windows, a null or empty value deletes the variable.
				if (string.IsNullOrEmpty(value)) {
					key.DeleteValue(variable, false);
				} else {
					key.SetValue(variable, value);
				}
			}
		}

		public static string GetEnvironmentVariable(string variable, EnvironmentVariableTarget target) {
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KEY)) {
				return key == null ? null : (string)key.GetValue(variable);
			}
		}
	}
}
