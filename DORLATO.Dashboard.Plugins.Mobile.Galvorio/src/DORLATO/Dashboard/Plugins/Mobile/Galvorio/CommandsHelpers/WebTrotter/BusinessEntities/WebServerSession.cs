namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	/// <summary>
	/// A new web-server session: its cookie (as a Set-Cookie value) and the token that goes with it.
	/// </summary>
	public class WebServerSession
	{
		public string Cookie { get; set; }

		public string Token { get; set; }
	}
}
