/*
 * Describes an outgoing SMS: recipient phones, Sca, content, length, a reserved value, date text,
 * send type and index. Each property maps to one field with no checks.
 */
using System;

using System.Xml.Serialization;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class SendSmsMessage
	{
		private int index;
		/// <summary>
		/// With XmlSerializer, each recipient is a Phone element inside Phones; the array is null
		/// until assigned.
		/// </summary>
		private string[] phones;
		private string sca;
		private string content;
		/// <summary>
		/// Length is a separate int that is not derived from Content, so setting Content leaves it
		/// unchanged.
		/// </summary>
		private int length;
		private int reserved;
		/// <summary>
		/// Date is a string here, unlike the DateTime in PduInfo, so this class does no date
		/// parsing.
		/// </summary>
		private string date;
		private int sendType;
		
		public SendSmsMessage()
		{
		}
		
		public int Index {
			
			get {
				return this.index;
			}
			set {
				this.index = value;
			}
		}
		
		[XmlArrayItem("Phone")]
		public string[] Phones {
			get {
				return this.phones;
			}
			set {
				this.phones = value;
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
		
		public string Content {
			get {
				return this.content;
			}
			set {
				this.content = value;
			}
		}
		
		public int Length {
			get {
				return this.length;
			}
			set {
				this.length = value;
			}
		}
		
		public int Reserved {
			get {
				return this.reserved;
			}
			set {
				this.reserved = value;
			}
		}
		
		public string Date {
			get {
				return this.date;
			}
			set {
				this.date = value;
			}
		}
		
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
