/*
 * Wraps an array of SmsMessage together with a separate Count.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class SmsMessages
	{
		/// <summary>
		/// Count is set on its own and is not tied to Messages.Length, so the two can differ.
		/// </summary>
		private int count;
		private SmsMessage[] messages;
		
		public SmsMessages()
		{
		}

		public int Count {
			get {
				return this.count;
			}
			set {
				this.count = value;
			}
		}
		
		/// <summary>
		/// With XmlSerializer, each entry is read and written as a Message element inside Messages.
		/// </summary>
		[XmlArrayItem("Message")]
		public SmsMessage[] Messages {
			get {
				return this.messages;
			}
			set {
				this.messages = value;
			}
		}
	}
}
