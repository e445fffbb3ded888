namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	/// <summary>
	/// Values of ConnectionSettings.ConnectMode: the router dials by itself (0).
	/// </summary>
	public static class ConnectionMode
	{
		public const int AutoDial = 0;
	}
}
