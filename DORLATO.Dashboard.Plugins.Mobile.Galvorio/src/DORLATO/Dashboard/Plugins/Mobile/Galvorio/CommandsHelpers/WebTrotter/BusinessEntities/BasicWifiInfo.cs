namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	/// <summary>
	/// The router's Wi-Fi access point: enabled (1) or not (0), and whether a change restarts it.
	/// </summary>
	public class BasicWifiInfo
	{
		public int WifiEnable { get; set; }

		public int WifiRestart { get; set; }
	}
}
