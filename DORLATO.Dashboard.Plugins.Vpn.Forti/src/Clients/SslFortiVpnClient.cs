using System.IO;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Vpn.Forti.BusinessEntities;
using DORLATO.Dashboard.Plugins.Vpn.Forti.Properties;
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
using DORLATO.Dashboard.Plugins.VpnClient.Clients;

namespace DORLATO.Dashboard.Plugins.Vpn.Forti.Clients
{
	/// <summary>
	/// The SSL client: the console program of the vendor's install folder connects to the
	/// profile's server (by settings name, certificate or user and password) and disconnects;
	/// with UseVendorGui the vendor's interactive program is started instead.
	/// </summary>
	public class SslFortiVpnClient : StandardVpnClient<SslFortiVpnProfile, BasicVpnInfo>
	{
		protected override string GetFileName()
		{
			return LaunchSettings.Default.ProfileName;
		}

		/// <summary>
		/// Null, so that Connect reports a configuration error, when the profile has neither a
		/// server nor a settings name and does not use the vendor's program.
		/// </summary>
		protected override VpnLaunchInfo GetConnectionLaunchInfo()
		{
			SslFortiProfileLaunchInfo launch = this.Profile.LaunchInfo;
			LaunchSettings settings = LaunchSettings.Default;
			if (launch == null || !launch.IsValid)
			{
				return null;
			}

			if (launch.UseVendorGui)
			{
				return GetLaunchInfo(settings.InteractiveClient, null, null, settings.InteractiveConnectionExitInfo);
			}

			string arguments;
			string traceArguments;
			if (!string.IsNullOrEmpty(launch.SettingsName))
			{
				arguments = traceArguments = string.Format(settings.ConsoleConnectionArgumentsUsingSettingsName, launch.SettingsName);
			}
			else if (!string.IsNullOrEmpty(launch.Certificate))
			{
				arguments = traceArguments = string.Format(settings.ConsoleConnectionArgumentsUsingCertificate, launch.Server, launch.Certificate);
			}
			else
			{
				arguments = string.Format(settings.ConsoleConnectionArgumentsUsingPassword, launch.Server, launch.UserName, launch.Password);
				traceArguments = string.Format(settings.ConsoleConnectionArgumentsUsingPassword, launch.Server, launch.UserName, "****");
			}

			if (launch.IgnoreCertificateWarning)
			{
				arguments += settings.ConsoleIgnoreCertificateWarning;
				traceArguments += settings.ConsoleIgnoreCertificateWarning;
			}
			return GetLaunchInfo(settings.ConsoleClient, arguments, traceArguments, settings.ConsoleConnectionExitInfo);
		}

		protected override VpnLaunchInfo GetDisconnectionLaunchInfo()
		{
			LaunchSettings settings = LaunchSettings.Default;
			return GetLaunchInfo(settings.ConsoleClient, settings.DisconnectionArguments, null, settings.ConsoleDisconnectionExitInfo);
		}

		/// <summary>
		/// The program is looked for under the vendor's folder of %ProgramFiles%.
		/// </summary>
		private static VpnLaunchInfo GetLaunchInfo(string client, string arguments, string traceArguments, ProcessExitInfo exitInfo)
		{
			var file = new LaunchFile
			{
				FileName = Path.Combine(Path.Combine("%ProgramFiles%", LaunchSettings.Default.RootDirectory), client),
				Arguments = arguments,
				TraceArguments = traceArguments,
				WaitForExit = exitInfo != null && exitInfo.WaitForExit,
				IsHidden = true
			};
			return new VpnLaunchInfo { File = file, ProcessExitInfo = exitInfo };
		}
	}
}
