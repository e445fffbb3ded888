using System.IO;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Vpn.Junos.BusinessEntities;
using DORLATO.Dashboard.Plugins.Vpn.Junos.Properties;
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
using DORLATO.Dashboard.Plugins.VpnClient.Clients;

namespace DORLATO.Dashboard.Plugins.Vpn.Junos.Clients
{
	/// <summary>
	/// The Junos client: its program (GlobalSettings.ConsoleClient) connects to the profile's
	/// address with the profile's credentials and realm, and disconnects from it.
	/// </summary>
	public class JunosVpnClient : StandardVpnClient<JunosVpnProfile, BasicVpnInfo>
	{
		protected override string GetFileName()
		{
			return "JunosVpnProfiles";
		}

		/// <summary>
		/// Null, so that Connect reports a configuration error, when the profile has no address.
		/// </summary>
		protected override VpnLaunchInfo GetConnectionLaunchInfo()
		{
			ProfileLaunchInfo launch = this.Profile.LaunchInfo;
			if (launch == null || !launch.IsValid)
			{
				return null;
			}

			string format = GlobalSettings.Default.ConnectionArguments;
			return GetLaunchInfo(string.Format(format, launch.Url, launch.UserName, launch.Password, launch.Realm),
				string.Format(format, launch.Url, launch.UserName, "****", launch.Realm));
		}

		protected override VpnLaunchInfo GetDisconnectionLaunchInfo()
		{
			string arguments = string.Format(GlobalSettings.Default.DisconnectionArguments, this.Profile.LaunchInfo.Url);
			return GetLaunchInfo(arguments, arguments);
		}

		private static VpnLaunchInfo GetLaunchInfo(string arguments, string traceArguments)
		{
			var file = new LaunchFile
			{
				FileName = Path.Combine("%ProgramFiles%", GlobalSettings.Default.ConsoleClient),
				Arguments = arguments,
				TraceArguments = traceArguments,
				IsHidden = true
			};
			return new VpnLaunchInfo { File = file };
		}
	}
}
