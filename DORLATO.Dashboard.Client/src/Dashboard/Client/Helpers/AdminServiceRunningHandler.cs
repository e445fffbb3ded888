/*
 * Offers to start the admin service when its WCF client reports it down, and tells that client
 * whether the restart worked. SetLoader waits for the loader's Initializing event before
 * subscribing. Once the services start stopping, the ServiceDown handler is removed, so shutdown
 * raises no prompt. Each report runs through the task manager under the shared ServiceLock token.
 * A refused prompt starts a cooldown, during which further reports fail at once without asking.
 */
using Utils = DORLATO.DashBoard.Core.Utils;
using System;
using System.ComponentModel;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.Service.Helper;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Helpers
{
    public class AdminServiceRunningHandler
    {
        private static IServices Services { get { return Factory.Instance.Library.Services; } }

        /// <summary>
        /// End of the cooldown: prompting is suppressed until this time has passed.
        /// DateTime.MinValue, which is both the default and the value set after an accepted prompt,
        /// never blocks.
        /// </summary>
        private static DateTime LastLaunchDemand { get; set; }

        public static void SetLoader(ApplicationLoader Loader)
        {
            if (Loader != null)
            {
                Loader.Initializing += Loader_Initializing;
            }
        }

        private static void Loader_Initializing(object sender, EventArgs e)
        {
            AdminServiceWcfClient.ServiceDown += AdminServiceWcfClient_ServiceDown;
            Services.Stopping += DontAskRuningAdminService;
        }

        private static void AdminServiceWcfClient_ServiceDown(object sender, CancelEventArgs e)
        {
            Procedure action = delegate()
            {
                // Setting Cancel to true tells the WCF client that the service could not be
                // brought back up.
                e.Cancel = !RunDorlatoService();
            };
            Services.TaskManager.ExecuteOnce(OnceToken.ServiceLock, action);
        }

        private static void DontAskRuningAdminService(object sender, EventArgs e)
        {
            AdminServiceWcfClient.ServiceDown -= AdminServiceWcfClient_ServiceDown;
        }

        private static bool RunDorlatoService()
        {
            // Example: with a five-minute retry interval, refusing at 10:00 makes every report
            // before 10:05 return false without a prompt.
            if (LastLaunchDemand > DateTime.Now)
            {
                return false;
            }
            if (Root.NotificationHandler.Ask(null, WindowIdentifiers.DefaultAsk, GlobalResources.ServiceDown, true))
            {
                LastLaunchDemand = DateTime.MinValue;
                // The handler runs hidden and elevated, and the call blocks until it exits so that
                // its exit code can be read.
                LaunchFile launch = new LaunchFile { FileName = GetServiceHandlerPath(), Arguments = ClientResources.ServiceHandlerArgs, IsHidden = true, WaitForExit = true, RunAsAdmin = true };
                try
                {
                    ProcessInfo processInfo = Services.Launcher.Start(launch);
                    // A missing exit code counts as success; a known non-zero code, or no process
                    // started (the elevation refused), is reported as a failure.
                    if (processInfo == null || processInfo.ExitCode != null && (int)processInfo.ExitCode != 0)
                    {
                        Root.NotificationHandler.Warn(null, WindowIdentifiers.DefaultWarn, GlobalResources.DorlatoServiceLaunchFailed);
                        return false;
                    }
                    return true;
                }
                catch (Exception exception)
                {
                    Root.NotificationHandler.Handle(null, WindowIdentifiers.DefaultPopupException, new ApplicationException(GlobalResources.DorlatoServiceLaunchFailed, exception));
                    return false;
                }
            }
            // Only a refused prompt starts the cooldown; a failed launch leaves it cleared, so the
            // next report asks again.
            LastLaunchDemand = DateTime.Now + GlobalSettings.Default.ServiceLaunchRetryInterval;
            return false;
        }

        private static string GetServiceHandlerPath()
        {
            string dir = App.MainAssemblyDirectory;
            return Utils.CombinePaths(dir, ClientResources.ServiceHandlerApp);
        }
    }
}
