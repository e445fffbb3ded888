/*
 * Describes a device through fourteen string properties: Iccid, Imei, Imsi and Msisdn, device name
 * and SerialNumer, hardware, software and web UI versions, uptime, two MAC addresses, product
 * family and Classify. Every value, Uptime included, is kept as text. No parsing or format
 * checking happens here, and any field that was never set reads as null.
 */
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class DeviceInformation
	{
		private string iccid;
		private string imei;
		private string imsi;
		private string msisdn;
		private string deviceName;
		private string serialNumer;
		private string hardwareVersion;
		private string softwareVersion;
		private string webUIVersion;
		/// <summary>
		/// Uptime is a string, not a TimeSpan or a number, so any arithmetic on it needs a
		/// conversion outside this class.
		/// </summary>
		private string uptime;
		/// <summary>
		/// There are two separate MAC address slots, and either can be null on its own.
		/// </summary>
		private string macAddress1;
		private string macAddress2;
		private string productFamily;
		private string classify;
		
		public DeviceInformation()
		{
		}

		public string Iccid {
			get {
				return this.iccid;
			}
			set {
				this.iccid = value;
			}
		}
		
		public string Imei {
			get {
				return this.imei;
			}
			set {
				this.imei = value;
			}
		}
		
		public string Imsi {
			get {
				return this.imsi;
			}
			set {
				this.imsi = value;
			}
		}
		
		public string Msisdn {
			get {
				return this.msisdn;
			}
			set {
				this.msisdn = value;
			}
		}
		
		public string DeviceName {
			get {
				return this.deviceName;
			}
			set {
				this.deviceName = value;
			}
		}
		
		public string SerialNumer {
			get {
				return this.serialNumer;
			}
			set {
				this.serialNumer = value;
			}
		}
		
		public string HardwareVersion {
			get {
				return this.hardwareVersion;
			}
			set {
				this.hardwareVersion = value;
			}
		}
		
		public string SoftwareVersion {
			get {
				return this.softwareVersion;
			}
			set {
				this.softwareVersion = value;
			}
		}
		
		public string WebUIVersion {
			get {
				return this.webUIVersion;
			}
			set {
				this.webUIVersion = value;
			}
		}
		
		public string Uptime {
			get {
				return this.uptime;
			}
			set {
				this.uptime = value;
			}
		}
		
		public string MacAddress1 {
			get {
				return this.macAddress1;
			}
			set {
				this.macAddress1 = value;
			}
		}
		
		public string MacAddress2 {
			get {
				return this.macAddress2;
			}
			set {
				this.macAddress2 = value;
			}
		}
		
		public string ProductFamily {
			get {
				return this.productFamily;
			}
			set {
				this.productFamily = value;
			}
		}
		
		public string Classify {
			get {
				return this.classify;
			}
			set {
				this.classify = value;
			}
		}
	}
}
