/*
 * Gathers the application's services and helpers into one startable unit: each updater,
 * connection, authentication, statistics, instance, prerequisite, report, plugin and operator
 * service, the shared task manager and the routing, adapter, process and remote assistance helpers
 * is a settable property. It also reports the main connection type and raises lifecycle events
 * around starting and stopping, including progress during stop.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IServices : IService
    {
        MainConnectionType MainConnectionType { get; }

        bool AutoSelectDevice { get; set; }

        IApplicationUpdaterService ApplicationUpdaterService { get; set; }

        IProfileUpdaterService ProfileUpdaterService { get; set; }

        IConfigurationUpdaterService ConfigurationUpdaterService { get; set; }

        IPubUpdaterService PubUpdaterService { get; set; }

        IUpdaterService<CorporateWifiUpdateInfo> CorporateWifiUpdaterService { get; set; }
        
        IWifiService WifiService { get; set; }

        IDevicesService DevicesService { get; set; }

        IConnection3GService Connection3GService { get; set; }

        IWifiAuthenticatorService WifiAuthenticatorService { get; set; }

        IConnectionSwitcherService ConnectionSwitcher { get; set; }

        IConnectionStatsService ConnectionStatsService { get; set; }

        ISingleInstanceService SingleInstanceService { get; set; }

        IPrerequistesService PrerequistesService { get; set; }

        IReportsService ReportsService { get; set; }

        IPluginsService PluginsHandler { get; set; }

        IOperatorConfigurationService OperatorConfigurationService { get; set; }

        IStatesWatcherService<RegistrationState> SimRegistrationStatesWatcher { get; set; }

        /// <summary>
        /// Redeclares IsActive from IService and hides it; an implementation can satisfy both with
        /// one public property.
        /// </summary>
        bool IsActive { get; }

        ITaskManager TaskManager { get ; set ; }

        IAdaptersHelper AdaptersHelper { get; set; }

        IRoutingHelper RoutingHelper { get; set; }

        IProcessHelper ProcessHelper { get; set; }

        IRemoteAssistanceHelper RemoteAssistanceHelper { get; set; }

        /// <summary>
        /// Occurs when the services is started.
        /// </summary>
        /// <value>On starting.</value>
        event EventHandler Starting;
        /// <summary>
        /// Occurs when the services is started.
        /// </summary>
        event EventHandler Started;
        /// <summary>
        /// Occurs when the services starts to stop.
        /// </summary>
        /// <value>On stopping.</value>
        event EventHandler Stopping;

        /// <summary>
        /// Carries ActionsProgressEventArgs, so unlike the other lifecycle events it can report
        /// progress while services stop.
        /// </summary>
        event EventHandler<ActionsProgressEventArgs> StopProgress;

        /// <summary>
        /// Occurs when the services is stopped.
        /// </summary>
        /// <value>On stopped.</value>
        event EventHandler Stopped;

        event EventHandler MainConnectionChanged;

        void Initialize();
    }
}
