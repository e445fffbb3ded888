/*
 * Holds a snapshot of device status as plain properties: connection status, signal strength and
 * icon, network type and service domain, roaming, battery, SIM lock, WAN IPv4 and IPv6 addresses,
 * DNS servers, Wi-Fi user counts, and service, SIM and Wi-Fi status. Each property reads and
 * writes one private field with no checks. Most values are strings and some are ints;
 * ConnectionStatus is a uint and BatteryPercent a nullable int, so each value must be handled as
 * its declared type.
 */
using System;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class MonitoringStatus
	{
		/// <summary>
		/// Unsigned, so it cannot hold a negative value; a signed source value must be cast before
		/// it can be assigned.
		/// </summary>
		private uint connectionStatus;
		/// <summary>
		/// Signal strength is kept as a string, so any numeric comparison needs parsing first.
		/// </summary>
		private string signalStrength;
		private string signalIcon;
		private string wanIPv6Address;
		private string currentNetworkType;
		private string currentNetworkTypeEx;
		private string currentServiceDomain;
		private string roamingStatus;
		private int batteryStatus;
		private int batteryLevel;
		/// <summary>
		/// Nullable, so a missing percentage reads as null rather than 0 and stays distinct from a
		/// reported 0.
		/// </summary>
		private Nullable<int> batteryPercent;
		private string simlockStatus;
		/// <summary>
		/// Backs WanIPAddress; the field and property are spelled differently, so trace uses by the
		/// property name.
		/// </summary>
		private string wanIPAdress;
		private string primaryDns;
		private string secondaryDns;
		/// <summary>
		/// CurrentWifiUser and TotalWifiUser are independent ints; nothing here keeps the current
		/// count at or below the total.
		/// </summary>
		private int currentWifiUser;
		private int totalWifiUser;
		private string serviceStatus;
		private int simStatus;
		private int wifiStatus;
		
		public MonitoringStatus()
		{
		}

		public uint ConnectionStatus {
			get {
				return this.connectionStatus;
			}
			set {
				this.connectionStatus = value;
			}
		}
		
		public string SignalStrength {
			get {
				return this.signalStrength;
			}
			set {
				this.signalStrength = value;
			}
		}
		
		public string CurrentNetworkType {
			get {
				return this.currentNetworkType;
			}
			set {
				this.currentNetworkType = value;
			}
		}
		
		public string CurrentNetworkTypeEx {
			get {
				return this.currentNetworkTypeEx;
			}
			set {
				this.currentNetworkTypeEx = value;
			}
		}
		
		public string CurrentServiceDomain {
			get {
				return this.currentServiceDomain;
			}
			set {
				this.currentServiceDomain = value;
			}
		}
		
		public string RoamingStatus {
			get {
				return this.roamingStatus;
			}
			set {
				this.roamingStatus = value;
			}
		}
		
		public int BatteryStatus {
			get {
				return this.batteryStatus;
			}
			set {
				this.batteryStatus = value;
			}
		}
		
		public int BatteryLevel {
			get {
				return this.batteryLevel;
			}
			set {
				this.batteryLevel = value;
			}
		}
		
		public Nullable<int> BatteryPercent {
			get {
				return this.batteryPercent;
			}
			set {
				this.batteryPercent = value;
			}
		}
		
		public string SimlockStatus {
			get {
				return this.simlockStatus;
			}
			set {
				this.simlockStatus = value;
			}
		}
		
		public string SignalIcon {
			get {
				return this.signalIcon;
			}
			set {
				this.signalIcon = value;
			}
		}
		public string WanIPv6Address {
			get {
				return this.wanIPv6Address;
			}
			set {
				this.wanIPv6Address = value;
			}
		}
		public string WanIPAddress {
			get {
				return this.wanIPAdress;
			}
			set {
				this.wanIPAdress = value;
			}
		}
		
		public string PrimaryDns {
			get {
				return this.primaryDns;
			}
			set {
				this.primaryDns = value;
			}
		}
		
		public string SecondaryDns {
			get {
				return this.secondaryDns;
			}
			set {
				this.secondaryDns = value;
			}
		}
		
		public int CurrentWifiUser {
			get {
				return this.currentWifiUser;
			}
			set {
				this.currentWifiUser = value;
			}
		}
		
		public int TotalWifiUser {
			get {
				return this.totalWifiUser;
			}
			set {
				this.totalWifiUser = value;
			}
		}
		
		public string ServiceStatus {
			get {
				return this.serviceStatus;
			}
			set {
				this.serviceStatus = value;
			}
		}
		
		public int SimStatus {
			get {
				return this.simStatus;
			}
			set {
				this.simStatus = value;
			}
		}
		
		public int WifiStatus {
			get {
				return this.wifiStatus;
			}
			set {
				this.wifiStatus = value;
			}
		}
	}
}
