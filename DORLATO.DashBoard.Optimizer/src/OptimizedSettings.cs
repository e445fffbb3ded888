/*
 * Defines the built-in optimisation: two dashboard user-setting entries and sixteen registry DWORD
 * values. The static constructor builds them once into arrays, which MainWindow copies into a
 * default store. Each entry pairs a path with a value name. The dashboard list has one string
 * value to set and one entry without a value, and the registry list uses full key paths that begin
 * with the hive name.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Microsoft.Win32;

namespace DORLATO.DashBoard.Optimizer
{
	static class OptimizedSettings
	{
		public static Setting<DashBoardUserValue>[] DashBoardValues { get; private set; }
		public static Setting<RegistryValue>[] RegistryValues { get; private set; }

		/// <summary>
		/// Runs once, on first access to either property, so both arrays are ready together.
		/// </summary>
		static OptimizedSettings()
		{
			var registry = GetRegistrySettings();
			RegistryValues = registry.ToArray();

			var dashboard = GetDashBoardSettings();
			DashBoardValues = dashboard.ToArray();
		}

		private static List<Setting<DashBoardUserValue>> GetDashBoardSettings()
		{
			var list = new List<Setting<DashBoardUserValue>>();
			// The path names the section that DashBoardUserSettingsHelper looks up within its
			// userSettings group, and the value is stored with the String kind.
			Add(list, "DORLATO.DashBoard.Client.Properties.Settings", "AccessPointName", "slsfr");
			// Unlike the entry above, this one carries only a path and a name, with no Value.
			AddDeleteValue(list, "DORLATO.DashBoard.Client.Properties.Settings", "AccessPointNameBackup");

			return list;
		}

		private static List<Setting<RegistryValue>> GetRegistrySettings()
		{
			var list = new List<Setting<RegistryValue>>();

			// Each path starts with the hive name, as both RegistryPersistanceService.OpenKey and
			// Registry.SetValue expect, and each int is stored as a DWord.
			Add(list, @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters", "TcpWindowSize", 483000);
			Add(list, @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters", "GlobalMaxTcpWindowSize", 483000);
			Add(list, @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\AFD\Parameters", "DefaultReceiveWindow", 483000);
			Add(list, @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters", "DefaultTTL", 32);
			Add(list, @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\AFD\Parameters", "FastSendDatagramThreshold", 1500);
			Add(list, @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters", "SackOpts", 1);
			Add(list, @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters", "Tcp1323Opts", 3);
			Add(list, @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters", "TcpMaxDupAcks", 2);
			Add(list, @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters", "TcpMaxDataRetransmissions", 5);
			Add(list, @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters", "TcpMaxConnectRetransmissions", 5);
			// The same value name appears under HKEY_USERS\.DEFAULT and under HKEY_CURRENT_USER;
			// the paths differ, so both entries are kept.
			Add(list, @"HKEY_USERS\.DEFAULT\Software\Microsoft\Windows\CurrentVersion\Internet Settings", "MaxConnectionsPerServer", 8);
			Add(list, @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings", "MaxConnectionsPerServer", 8);
			Add(list, @"HKEY_USERS\.DEFAULT\Software\Microsoft\Windows\CurrentVersion\Internet Settings", "MaxConnectionsPer1_0Server", 8);
			Add(list, @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings", "MaxConnectionsPer1_0Server", 8);
			Add(list, @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_MAXCONNECTIONSPERSERVER", "iexplore.exe", 8);
			Add(list, @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_MAXCONNECTIONSPER1_0SERVER", "iexplore.exe", 8);

			return list;
		}

		private static void Add(List<Setting<DashBoardUserValue>> list, string path, string name, string value)
		{
			var element = new Setting<DashBoardUserValue> { Path = path, Name = name, Value = new DashBoardUserValue { Kind = SettingsSerializeAs.String, StringValue = value } };
			list.Add(element);
		}

		private static void Add(List<Setting<RegistryValue>> list, string path, string name, int value)
		{
			var element = new Setting<RegistryValue> { Path = path, Name = name, Value = new RegistryValue { Kind = RegistryValueKind.DWord, IntValue = value } };
			list.Add(element);
		}

		/// <summary>
		/// Generic so that it serves both lists; Value stays at its default, which is null for
		/// these reference types.
		/// </summary>
		private static void AddDeleteValue<T>(List<Setting<T>> list, string path, string name)
		{
			var element = new Setting<T> { Path = path, Name = name };
			list.Add(element);
		}
	}
}
