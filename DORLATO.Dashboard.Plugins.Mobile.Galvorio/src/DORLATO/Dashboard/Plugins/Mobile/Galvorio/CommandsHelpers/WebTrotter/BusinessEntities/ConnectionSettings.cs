/*
 * Carries connection behaviour as seven int properties covering roaming auto-connect,
 * auto-reconnect, reconnect interval, MaxIdelTime, connect mode and MTU. Each property is a plain
 * field accessor with no range checks, so zero or negative values pass through unchanged.
 */
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class ConnectionSettings
	{
		private int roamAutoConnectEnable;
		private int autoReconnect;
		private int roamAutoReconnctEnable;
		/// <summary>
		/// ReconnectInterval and MaxIdelTime have no unit in this class; the number means whatever
		/// the code that fills it intends.
		/// </summary>
		private int reconnectInterval;
		private int maxIdelTime;
		private int connectMode;
		private int mtu;
		
		public ConnectionSettings()
		{
		}

		public int RoamAutoConnectEnable {
			get {
				return this.roamAutoConnectEnable;
			}
			set {
				this.roamAutoConnectEnable = value;
			}
		}
		
		public int AutoReconnect {
			get {
				return this.autoReconnect;
			}
			set {
				this.autoReconnect = value;
			}
		}
		
		public int RoamAutoReconnctEnable {
			get {
				return this.roamAutoReconnctEnable;
			}
			set {
				this.roamAutoReconnctEnable = value;
			}
		}
		
		public int ReconnectInterval {
			get {
				return this.reconnectInterval;
			}
			set {
				this.reconnectInterval = value;
			}
		}
		
		public int MaxIdelTime {
			get {
				return this.maxIdelTime;
			}
			set {
				this.maxIdelTime = value;
			}
		}
		
		public int ConnectMode {
			get {
				return this.connectMode;
			}
			set {
				this.connectMode = value;
			}
		}
		
		public int MTU {
			get {
				return this.mtu;
			}
			set {
				this.mtu = value;
			}
		}
	}
}
