/*
 * Holds SMS settings: SaveMode, Validity, Sca, UseSReport and SendType. Validity and Sca are
 * strings and the rest are ints; values pass through the setters unchanged.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class SmsConfiguration
	{
		private int saveMode;
		private string validity;
		private string sca;
		private int useSReport;
		private int sendType;
		
		public SmsConfiguration()
		{
		}

		public int SaveMode {
			get {
				return this.saveMode;
			}
			set {
				this.saveMode = value;
			}
		}
		
		public string Validity {
			get {
				return this.validity;
			}
			set {
				this.validity = value;
			}
		}
		
		public string Sca {
			get {
				return this.sca;
			}
			set {
				this.sca = value;
			}
		}
		
		public int UseSReport {
			get {
				return this.useSReport;
			}
			set {
				this.useSReport = value;
			}
		}
		
		/// <summary>
		/// SendType also appears on SendSmsMessage, and nothing in these classes copies one value
		/// to the other.
		/// </summary>
		public int SendType {
			get {
				return this.sendType;
			}
			set {
				this.sendType = value;
			}
		}
	}
}
