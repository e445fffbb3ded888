/*
 * Describes one stored PDU by Index, PDU text, Length and Date.
 */
using System;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class PduInfo
	{
		private int index;
		private string pDU;
		/// <summary>
		/// Length is stored separately from PDU and is not recomputed when PDU changes.
		/// </summary>
		private int length;
		/// <summary>
		/// DateTime is a struct, so an unset Date reads as DateTime.MinValue rather than null.
		/// </summary>
		private DateTime date;
		
		public PduInfo()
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
		
		public string PDU {
			get {
				return this.pDU;
			}
			set {
				this.pDU = value;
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
		
		public DateTime Date {
			get {
				return this.date;
			}
			set {
				this.date = value;
			}
		}
	}
}
