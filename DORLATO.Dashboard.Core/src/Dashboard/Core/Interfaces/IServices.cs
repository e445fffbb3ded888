/*
 * Gathers the dashboard's services and helpers as properties on one object, so consumers reach the
 * whole set through a single reference. It extends IRefreshService and adds lifecycle events for
 * starting, restarting, start failure, started, refresh requests, stopping, stop progress and
 * stopped. Initialize, and Restart with the pause to wait between stop and start, are the only
 * methods it adds.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using ActionsProgressEventArgs = DORLATO.Dashboard.Core.EventArguments.ActionsProgressEventArgs;

namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Interface used to manage the services launch.
    /// </summary>
    public interface IServices : IRefreshService
    {
        bool IsFirstLaunch { get; set; }
        bool AutoSelectDevice { get; set; }
        /// <summary>
        /// UserSettings has only a getter, so consumers can read the settings object but not
        /// replace it; every other property declared here is settable.
        /// </summary>
        UserSettings UserSettings { get; }

        /// <summary>
        /// Each service is a settable property, so it can be assigned or replaced after the object
        /// exists, and it stays null until something sets it.
        /// </summary>
        IApplicationUpdaterService ApplicationUpdaterService { get; set; }
        IConfigurationUpdaterService ConfigurationUpdaterService { get; set; }
        IAdsUpdaterService AdsUpdaterService { get; set; }
        IWifiConfigurationService WifiConfigurationService { get; set; }
        IUpdaterService<UserConsumptionInfo> ConsumptionService { get; set; }
        ICommandArgumentsService CommandArgumentsService { get; set; }
        IProcessLauncherHelper Launcher { get; set; }
        IWifiService WifiService { get; set; }
        IDevicesService DevicesService { get; set; }
        IDongleService DongleService { get; set; }
        IWifiAuthenticatorService WifiAuthenticatorService { get; set; }
        IConnectionSwitcherService ConnectionSwitcher { get; set; }
        IConnectionStatsService ConnectionStatsService { get; set; }
        ISingleInstanceService SingleInstanceService { get; set; }
        IPrerequistesService PrerequistesService { get; set; }
        IReportsService ReportsService { get; set; }
        IPluginsService PluginsHandler { get; set; }
        IFlasherService FlasherService { get; set; }
        IOperatorConfigurationService OperatorConfigurationService { get; set; }
        IStatesWatcherService<RegistrationState> SimRegistrationStatesWatcher { get; set; }
        IServicesBarItemsService ServicesBarItemsService { get; set; }
        IWindowsUpdateService WindowsUpdateService { get; set; }
        INotificationHandler NotificationHandler { get; set; }
        IVpnService VpnService { get; set; }
        ILanService LanService { get; set; }
        IMainConnectionService MainConnectionService { get; set; }
        IConnectionManager ConnectionManager { get; set; }
        IUsageService UsageService { get; set; }
        INotificationWindowsService NotificationWindowsService { get; set; }
        IFileLauncher FileLauncher { get; set; }
        IUrlDecoratorService UrlDecoratorService { get; set; }
        /// <summary>
        /// The web helper that plug-ins hand to their web clients.
        /// </summary>
        IWebHelper WebHelper { get; set; }
        ITaskManager TaskManager { get; set; }

        /// <summary>
        /// RoutingHelper here and the one on IQosService are separate properties, so nothing in
        /// this contract makes them the same instance.
        /// </summary>
        IAdaptersHelper AdaptersHelper { get; set; }
        IRoutingHelper RoutingHelper { get; set; }
        IProcessHelper ProcessHelper { get; set; }
        IUserAccountHelper UserAccountHelper { get; set; }
        IRemoteAssistanceHelper RemoteAssistanceHelper { get; set; }
        IWindowsServicesHelper WindowsServicesHelper { get; set; }
        IMultiplePersistentsElementsHelper GenericSettingsHelper { get; set; }

        /// <summary>
        /// StartException carries the exception in ElementEventArgs, and StopProgress reports
        /// ActionsProgressEventArgs between Stopping and Stopped.
        /// </summary>
        event EventHandler Starting;
        event EventHandler Restarting;
        event EventHandler<ElementEventArgs<Exception>> StartException;
        event EventHandler Started;
        event EventHandler RefreshRequested;
        event EventHandler Stopping;
        event EventHandler<ActionsProgressEventArgs> StopProgress;
        event EventHandler Stopped;

        void Initialize();
        void Restart(TimeSpan waitBetweenStopAndStart);
    }
}
