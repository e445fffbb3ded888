/*
 * Makes the client offer to start the admin service when its WCF client reports the service down.
 * SetLoader must run before the loader raises Initializing; that event subscribes to ServiceDown,
 * and the services' Stopping event unsubscribes again. Each ServiceDown runs RunDorlatoService
 * through TaskManager.ExecuteOnce under the ServiceLock token and sets Cancel to true when no
 * launch succeeded. Root.Services and Root.NotificationHandler must be assigned before these
 * handlers run.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using DORLATO.DashBoard.Client.Properties;

namespace DORLATO.DashBoard.Client
{
	public class AdminServiceRunningHandler
	{
		static DORLATO.DashBoard.Core.Interfaces.IServices Services { get { return Root.Services; } }
		static DateTime LastLaunchDemand { get; set; }

		public static void SetLoader(ApplicationLoader Loader)
		{
			if (Loader != null)
				Loader.Initializing += Loader_Initializing;
		}
		static void Loader_Initializing(object sender, EventArgs e)
		{
			DORLATO.DashBoard.Service.Helper.AdminServiceWcfClient.ServiceDown += AdminServiceWcfClient_ServiceDown;
			Services.Stopping += DontAskRuningAdminService;
		}
		static void AdminServiceWcfClient_ServiceDown(object sender, CancelEventArgs e)
		{
			DORLATO.DashBoard.Core.Procedure procedure = () => { e.Cancel = !RunDorlatoService(); };
			Root.Services.TaskManager.ExecuteOnce(OnceToken.ServiceLock, procedure);
		}
		static void DontAskRuningAdminService(object sender, EventArgs e)
		{
			DORLATO.DashBoard.Service.Helper.AdminServiceWcfClient.ServiceDown -= AdminServiceWcfClient_ServiceDown;
		}
		static bool RunDorlatoService()
		{
			// A future LastLaunchDemand means the user declined recently, so this returns false
			// without asking; with a five-minute interval, declining suppresses every prompt for
			// the next five minutes.
			if (LastLaunchDemand > DateTime.Now)
				return false;

			if (Root.NotificationHandler.Ask(Resources.ServiceDown))
			{
				LastLaunchDemand = DateTime.MinValue; // Do not wait retry after failure.

				var startInfo = new ProcessStartInfo
				{
					FileName    = GetServiceHandlerPath(),
					Arguments   = Resources.ServiceHandlerArgs,
					WindowStyle = ProcessWindowStyle.Hidden
				};
				try
				{
					var process = Process.Start(startInfo);
					// This blocks the calling thread until the helper exits, and only exit code 0
					// counts as success.
					process.WaitForExit();
					if (process.ExitCode != 0)
					{
						Root.NotificationHandler.Warn(Resources.ServiceLaunchFailed);
						return false;
					}
					return true;
				}
				catch(Exception ex)
				{
					((DORLATO.DashBoard.Core.Interfaces.IExceptionsHandler)Root.NotificationHandler).Handle(
						new ApplicationException(Resources.ServiceLaunchFailed, ex),
						DORLATO.DashBoard.Core.Interfaces.ShowType.Dialog);
					return false;
				}
			}
			else
			{
				// Pushes the next allowed prompt out by the configured interval.
				LastLaunchDemand = DateTime.Now + Settings.Default.ServiceLaunchRetryInterval;
				return false;
			}
		}
		static string GetServiceHandlerPath()
		{
			// The helper executable is expected in the main assembly's directory.
			return Core.Utils.CombinePaths(App.MainAssemblyDirectory, Resources.ServiceHandlerApp);
		}
	}
}
