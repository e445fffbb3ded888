/*
 * Holds two int registration states exposed through the lowercase properties csstate and psstate,
 * backed by the csState and psState fields.
 */
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class NetworkRegistrationState
	{
		private int csState;
		private int psState;
		
		public NetworkRegistrationState()
		{
		}

		public int csstate {
			get {
				return this.csState;
			}
			set {
				this.csState = value;
			}
		}
		
		public int psstate {
			get {
				return this.psState;
			}
			set {
				this.psState = value;
			}
		}
	}
}
