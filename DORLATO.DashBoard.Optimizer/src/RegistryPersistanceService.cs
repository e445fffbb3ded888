/*
 * Reads, writes and deletes registry values named by a full key path that begins with the hive and
 * by a value name. Read and Delete open the subkey themselves through OpenKey and GetRootKey.
 * Write passes the full path to Registry.SetValue, which creates the key if it is missing. Start
 * and Stop do nothing.
 */
using Microsoft.Win32;
using System;

namespace DORLATO.DashBoard.Optimizer
{
	public class RegistryPersistanceService : ISettingsPersistanceService<RegistryValue>
	{
		public RegistryValueConverter Converter { get; private set; }

		public RegistryPersistanceService()
		{
			Converter = new RegistryValueConverter();
		}

		public void Start()
		{
			
		}
		public void Stop()
		{
			
		}

		/// <summary>
		/// Returns null when the value is absent; a missing key makes OpenKey return null, and
		/// null is returned as well.
		/// </summary>
		public RegistryValue Read(Setting<RegistryValue> setting)
		{
			using (var key = OpenKey(setting.Path, false))
			{
				if (key == null)
					return null;
				// DoNotExpandEnvironmentNames keeps %VAR% references in expandable strings exactly
				// as stored.
				var value = key.GetValue(setting.Name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
				if (value == null)
					return null;

				// The kind is read separately so that the converter can rebuild a value of the
				// same registry type.
				var kind = key.GetValueKind(setting.Name);
				return Converter.GetRegistryValue(kind, value);
			}
		}

		public void Write(Setting<RegistryValue> element)
		{
			var value = element.Value == null ? null : element.Value.CurrentValue;
			Registry.SetValue(element.Path, element.Name, value, element.Value.Kind);
		}

		public void Delete(Setting<RegistryValue> element)
		{
			RegistryDeleteValue(element.Path, element.Name);
		}

		private void RegistryDeleteValue(string path, string name)
		{
			// A missing key is ignored, but DeleteValue throws when the key exists and the named
			// value does not.
			using (var key = OpenKey(path, true))
				if (key != null)
					key.DeleteValue(name);
		}

		private RegistryKey OpenKey(string path, bool writable)
		{
			// The path is split at the first separator only: HKEY_USERS\.DEFAULT\Software gives
			// HKEY_USERS and .DEFAULT\Software, while a bare hive name has no second part and
			// throws.
			string[] nodes = path.Split(new char[] { '\\', '/' }, 2);
			if (nodes.Length != 2)
				throw new ArgumentException("bad regisrty key");

			var key = GetRootKey(nodes[0]);
			var subkey = key.OpenSubKey(nodes[1], writable);
			return subkey;
		}

		private RegistryKey GetRootKey(string root)
		{
			// ToUpper makes the hive name match regardless of case.
			switch (root.ToUpper())
			{
				case "HKEY_CURRENT_USER":
					return Registry.CurrentUser;

				case "HKEY_LOCAL_MACHINE":
					return Registry.LocalMachine;

				case "HKEY_CLASSES_ROOT":
					return Registry.ClassesRoot;

				case "HKEY_USERS":
					return Registry.Users;

				case "HKEY_PERFORMANCE_DATA":
					 return Registry.PerformanceData;

				case "HKEY_CURRENT_CONFIG":
					return Registry.CurrentConfig;

				case "HKEY_DYN_DATA":
					return Registry.DynData;

				default:
					throw new ArgumentException("bad regisrty key");
			}
		}
	}
}
