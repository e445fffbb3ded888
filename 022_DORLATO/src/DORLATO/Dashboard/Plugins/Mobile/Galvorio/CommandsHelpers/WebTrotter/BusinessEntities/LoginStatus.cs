namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.BusinessEntities
{
	/// <summary>
	/// A missing State element reads as 0.
	/// </summary>
	public class LoginStatus
	{
		private int state;
		
		public LoginStatus()
		{
		}

		public int State {
			get {
				return this.state;
			}
			set {
				this.state = value;
			}
		}
	}
}
