/*
 * Holds three int registration settings, Mode, Plmn and Rat; here Plmn and Rat are ints, while
 * PlmnInformation keeps Numeric and Rat as strings.
 */
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class NetworkRegistrationInfo
	{
		private int mode;
		private int plmn;
		private int rat;
		
		public NetworkRegistrationInfo()
		{
		}

		public int Mode {
			get {
				return this.mode;
			}
			set {
				this.mode = value;
			}
		}
		
		public int Plmn {
			get {
				return this.plmn;
			}
			set {
				this.plmn = value;
			}
		}
		
		public int Rat {
			get {
				return this.rat;
			}
			set {
				this.rat = value;
			}
		}
	}
}
