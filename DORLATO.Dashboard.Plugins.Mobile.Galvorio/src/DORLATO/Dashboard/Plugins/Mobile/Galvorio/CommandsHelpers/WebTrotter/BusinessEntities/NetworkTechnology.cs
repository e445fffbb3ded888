/*
 * Pairs an int NetworkMode with a string NetworkBand; the band is kept as text exactly as given,
 * with no parsing or validation.
 */
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class NetworkTechnology
	{
		private int networkMode;
		private string networkBand;
		
		public NetworkTechnology()
		{
		}

		public int NetworkMode {
			get {
				return this.networkMode;
			}
			set {
				this.networkMode = value;
			}
		}
		
		public string NetworkBand {
			get {
				return this.networkBand;
			}
			set {
				this.networkBand = value;
			}
		}
	}
}
