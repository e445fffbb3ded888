namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	/// <summary>
	/// Whether the router's mobile data is switched on (1) or off (0).
	/// </summary>
	public class MobileDataSwitch
	{
		public int DataSwitch { get; set; }
	}
}
