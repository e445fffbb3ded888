/*
 * Carries one int, Logout; the constructor sets it to 1, so a new instance holds 1 rather than the
 * default 0 without any setter call.
 */
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class LogOutOperation
	{
		private int logout;
		
		public LogOutOperation()
		{
			this.logout = 1;
		}

		public int Logout {
			get {
				return this.logout;
			}
			set {
				this.logout = value;
			}
		}
	}
}
