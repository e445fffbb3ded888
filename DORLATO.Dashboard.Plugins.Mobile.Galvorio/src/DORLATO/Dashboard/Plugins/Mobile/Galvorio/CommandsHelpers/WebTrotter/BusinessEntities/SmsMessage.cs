/*
 * Describes one stored SMS: status, index, phone, content, date, Sca, save type, priority and
 * message type, each kept in its own field with no checks.
 */
using System;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class SmsMessage
	{
		/// <summary>
		/// SMS Status
		/// </summary>
		private int smstat;
		/// <summary>
		/// Index defaults to 0, so a message whose index was never set looks the same as the one at
		/// index 0.
		/// </summary>
		private int index;
		/// <summary>
		/// Each stored message holds one phone string, unlike the Phones array on SendSmsMessage.
		/// </summary>
		private string phone;
		private string content;
		/// <summary>
		/// Date is kept as text, as in SendSmsMessage, so comparing two Dates compares strings, not
		/// times.
		/// </summary>
		private string date;
		private string sca;
		private int saveType;
		private int priority;
		private int smsType;
		
		public SmsMessage()
		{
		}

		public int Smstat {
			get {
				return this.smstat;
			}
			set {
				this.smstat = value;
			}
		}
		
		public int Index {
			get {
				return this.index;
			}
			set {
				this.index = value;
			}
		}
		
		public string Phone {
			get {
				return this.phone;
			}
			set {
				this.phone = value;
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
		
		public string Date {
			get {
				return this.date;
			}
			set {
				this.date = value;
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
		
		public int SaveType {
			get {
				return this.saveType;
			}
			set {
				this.saveType = value;
			}
		}
		
		public int Priority {
			get {
				return this.priority;
			}
			set {
				this.priority = value;
			}
		}
		
		public int SmsType {
			get {
				return this.smsType;
			}
			set {
				this.smsType = value;
			}
		}
	}
}
