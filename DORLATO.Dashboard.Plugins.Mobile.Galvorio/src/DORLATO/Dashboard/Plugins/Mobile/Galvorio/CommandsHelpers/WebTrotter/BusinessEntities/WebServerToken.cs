namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	/// <summary>
	/// The verification token that the router hands out.
	/// </summary>
	public class WebServerToken
	{
		public string Token { get; set; }
	}
}
