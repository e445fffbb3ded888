using DORLATO.DashBoard.Core.Interfaces;

namespace DORLATO.DashBoard.Client
{
	/// <summary>
	/// Static slots for the shared services and notification handler; assign both before client
	/// code reads them.
	/// </summary>
	public static class Root
	{
		public static IServices Services { get; set; }
		public static INotificationHandler NotificationHandler { get; set; }
	}
}
