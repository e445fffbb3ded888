/*
 * Describes one network entry: Index, State, full and short names, Numeric and Rat. State is an
 * int while Numeric and Rat are strings, and all of them are kept exactly as supplied, with no
 * lookup or conversion.
 */
using System;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class PlmnInformation
	{
		private int index;
		private int state;
		private string fullName;
		private string shortName;
		/// <summary>
		/// Because Numeric is a string, leading zeros are kept, which an int would drop.
		/// </summary>
		private string numeric;
		private string rat;
		
		public PlmnInformation()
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
		
		public int State {
			get {
				return this.state;
			}
			set {
				this.state = value;
			}
		}
		
		public string FullName {
			get {
				return this.fullName;
			}
			set {
				this.fullName = value;
			}
		}
		
		public string ShortName {
			get {
				return this.shortName;
			}
			set {
				this.shortName = value;
			}
		}
		
		public string Numeric {
			get {
				return this.numeric;
			}
			set {
				this.numeric = value;
			}
		}
		
		public string Rat {
			get {
				return this.rat;
			}
			set {
				this.rat = value;
			}
		}
	}
}
