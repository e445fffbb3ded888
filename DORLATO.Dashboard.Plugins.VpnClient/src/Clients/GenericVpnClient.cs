using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.VpnClient.Clients
{
	/// <summary>
	/// The basic client: each profile names the program that connects and the one that
	/// disconnects, with their arguments. Without exit info any launch counts as a success.
	/// </summary>
	public class GenericVpnClient : StandardVpnClient<GenericVpnProfile, GenericVpnInfo>
	{
		protected override VpnLaunchInfo GetConnectionLaunchInfo()
		{
			return new VpnLaunchInfo { File = this.Profile.Info.Connection };
		}

		protected override VpnLaunchInfo GetDisconnectionLaunchInfo()
		{
			return new VpnLaunchInfo { File = this.Profile.Info.Disconnection };
		}
	}
}
