/*
 * Gathers the application's services into one ordered list and drives their life cycle from it.
 * GetServices builds that list again on every call from the current property values, so each pass
 * sees the services as they are assigned at that moment. Initialize, OnStarted and DoWork walk the
 * list forwards, while OnSuspended and OnStopped walk it backwards. Each pass raises its own
 * events around the work, and a failure of one service is written to the trace so the pass carries
 * on with the next.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.DashBoard.Core.BusinessEntities;
using ActionsProgressEventArgs = DORLATO.Dashboard.Core.EventArguments.ActionsProgressEventArgs;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Holds the services of the application and runs them together. Initialize, Start and
    /// Refresh go through the services in the order of their dependencies (operator
    /// configuration and plug-ins first); Stop goes the other way and reports each step. A
    /// service that fails to start or stop is traced and the others go on.
    /// </summary>
    internal sealed class DashboardServices : RefreshService, IServices
    {
        public DashboardServices()
        {
            // Devices are chosen automatically unless a caller turns this off. DongleService reads
            // this value through the factory's Services before it takes the first usable device
            // from a devices list update.
            AutoSelectDevice = true;
        }

        #region Properties

        public override string FriendlyName
        {
            get { return "Dashboard services"; }
        }

        public bool IsFirstLaunch { get; set; }

        public bool AutoSelectDevice { get; set; }

        public UserSettings UserSettings
        {
            // Read from the factory on each access, so OnStarted sees the SendReports value that
            // is current when the services start.
            get { return Factory.Instance.UserSettings; }
        }

        public IApplicationUpdaterService ApplicationUpdaterService { get; set; }
        public IConfigurationUpdaterService ConfigurationUpdaterService { get; set; }
        public IAdsUpdaterService AdsUpdaterService { get; set; }
        public IWifiConfigurationService WifiConfigurationService { get; set; }
        public IUpdaterService<UserConsumptionInfo> ConsumptionService { get; set; }
        public ICommandArgumentsService CommandArgumentsService { get; set; }
        public IProcessLauncherHelper Launcher { get; set; }
        public IWifiService WifiService { get; set; }
        public IDevicesService DevicesService { get; set; }
        public IDongleService DongleService { get; set; }
        public IWifiAuthenticatorService WifiAuthenticatorService { get; set; }
        public IConnectionSwitcherService ConnectionSwitcher { get; set; }
        public IConnectionStatsService ConnectionStatsService { get; set; }
        public ISingleInstanceService SingleInstanceService { get; set; }
        public IPrerequistesService PrerequistesService { get; set; }
        public IReportsService ReportsService { get; set; }
        public IPluginsService PluginsHandler { get; set; }
        public IFlasherService FlasherService { get; set; }
        public IOperatorConfigurationService OperatorConfigurationService { get; set; }
        public IStatesWatcherService<RegistrationState> SimRegistrationStatesWatcher { get; set; }
        public IServicesBarItemsService ServicesBarItemsService { get; set; }
        public IWindowsUpdateService WindowsUpdateService { get; set; }
        public INotificationHandler NotificationHandler { get; set; }
        public IVpnService VpnService { get; set; }
        public ILanService LanService { get; set; }
        public IMainConnectionService MainConnectionService { get; set; }
        public IConnectionManager ConnectionManager { get; set; }
        public IUsageService UsageService { get; set; }
        public INotificationWindowsService NotificationWindowsService { get; set; }
        public IFileLauncher FileLauncher { get; set; }
        public IUrlDecoratorService UrlDecoratorService { get; set; }
        public IWebHelper WebHelper { get; set; }

        public IAdaptersHelper AdaptersHelper { get; set; }
        public IRoutingHelper RoutingHelper { get; set; }
        public IProcessHelper ProcessHelper { get; set; }
        public IUserAccountHelper UserAccountHelper { get; set; }
        public IRemoteAssistanceHelper RemoteAssistanceHelper { get; set; }
        public IWindowsServicesHelper WindowsServicesHelper { get; set; }
        public IMultiplePersistentsElementsHelper GenericSettingsHelper { get; set; }

        #endregion

        #region Events

        public event EventHandler Starting;
        public event EventHandler Restarting;
        public event EventHandler Started;
        public event EventHandler RefreshRequested;
        public event EventHandler Stopping;
        public event EventHandler<ActionsProgressEventArgs> StopProgress;
        public event EventHandler Stopped;

        #endregion

        /// <summary>
        /// The services, each once, in the order they depend on each other.
        /// </summary>
        public IList<object> GetServices()
        {
            var services = new List<object>();
            // The array order is the start order. OnSuspended and OnStopped walk the same list
            // backwards, so ReportsService stops first and OperatorConfigurationService stops
            // last.
            object[] ordered =
                {
                    OperatorConfigurationService, PluginsHandler, SingleInstanceService, NotificationWindowsService,
                    CommandArgumentsService, GenericSettingsHelper, DevicesService, WifiConfigurationService, WifiService,
                    LanService, ConnectionStatsService, UsageService, DongleService, SimRegistrationStatesWatcher,
                    ConnectionSwitcher, WifiAuthenticatorService, ApplicationUpdaterService, ConfigurationUpdaterService,
                    AdsUpdaterService, ConsumptionService, PrerequistesService, VpnService, ServicesBarItemsService,
                    MainConnectionService, FlasherService, FileLauncher, UrlDecoratorService, WindowsUpdateService,
                    ConnectionManager, ReportsService
                };

            foreach (object service in ordered)
            {
                // Unset (null) properties are left out, and the container itself is never listed
                // even if it is assigned to one of its own properties. An object set on two
                // properties keeps only its first place: if ConnectionManager and
                // MainConnectionService hold the same object, it appears once, at
                // MainConnectionService's position.
                if (service != null && !ReferenceEquals(service, this) && !services.Contains(service))
                {
                    services.Add(service);
                }
            }

            return services;
        }

        /// <summary>
        /// Calls the public parameterless Initialize of each service that has one.
        /// </summary>
        public void Initialize()
        {
            foreach (object service in GetServices())
            {
                // Looked up by reflection on the runtime type, so any service object with a public
                // instance Initialize taking no parameters is called, whatever interfaces it
                // implements. A service without one is skipped.
                MethodInfo initialize = service.GetType().GetMethod("Initialize", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (initialize == null)
                {
                    continue;
                }

                try
                {
                    initialize.Invoke(service, null);
                }
                catch (TargetInvocationException exception)
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch01, "Initialization of {0} failed.", GetName(service));
                    // Invoke wraps whatever the method threw in a TargetInvocationException. The
                    // inner exception is traced when present, and the loop goes on to the next
                    // service.
                    TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch01, exception.InnerException ?? exception);
                }
            }
        }

        /// <summary>
        /// Stops the services, waits, then starts them again.
        /// </summary>
        public void Restart(TimeSpan waitBetweenStopAndStart)
        {
            Raise(Restarting);
            Stop();
            // A zero or negative wait starts the services again at once.
            if (waitBetweenStopAndStart > TimeSpan.Zero)
            {
                Thread.Sleep(waitBetweenStopAndStart);
            }

            Start();
        }

        protected override void OnStarted()
        {
            Raise(Starting);
            foreach (object item in GetServices())
            {
                var service = item as IService;
                // The reports run only when the user lets them be sent (SendReports).
                if (service == null || service.IsActive || (ReferenceEquals(item, ReportsService) && !UserSettings.SendReports))
                {
                    continue;
                }

                try
                {
                    service.Start();
                }
                catch (Exception exception)
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch01, "{0} did not start.", service.FriendlyName);
                    TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch01, exception);
                }
            }

            // The base start runs only after every service has been tried, and Started is raised
            // last, so its handlers find the services already running.
            base.OnStarted();
            Raise(Started);
        }

        protected override void OnSuspended()
        {
            IList<object> services = GetServices();
            // Walked from the end, so services are suspended in the reverse of their start order.
            // Only active ones are suspended, and an error is traced without stopping the loop.
            for (int index = services.Count - 1; index >= 0; index--)
            {
                var service = services[index] as IService;
                if (service != null && service.IsActive)
                {
                    try
                    {
                        service.Suspend();
                    }
                    catch (Exception exception)
                    {
                        TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch01, exception);
                    }
                }
            }

            base.OnSuspended();
        }

        protected override void OnStopped()
        {
            Raise(Stopping);
            var toStop = new List<IService>();
            foreach (object item in GetServices())
            {
                var service = item as IService;
                if (service != null)
                {
                    // Inserting at the front reverses the list, so the last service from
                    // GetServices stops first. Unlike at start, every IService is stopped whether
                    // or not it is active.
                    toStop.Insert(0, service);
                }
            }

            for (int index = 0; index < toStop.Count; index++)
            {
                IService service = toStop[index];
                EventHandler<ActionsProgressEventArgs> progress = StopProgress;
                if (progress != null)
                {
                    // Progress is reported before each stop with a zero-based index and the total.
                    // With 3 services the handlers see 0 of 3, 1 of 3 and 2 of 3, and get no
                    // report after the last stop ends.
                    progress(this, new ActionsProgressEventArgs(index, toStop.Count, service.FriendlyName));
                }

                try
                {
                    service.Stop();
                }
                catch (Exception exception)
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch01, "{0} did not stop.", service.FriendlyName);
                    TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch01, exception);
                }
            }

            // Stopped is raised only after every service has received its Stop call.
            base.OnStopped();
            Raise(Stopped);
        }

        /// <summary>
        /// Refreshes every refreshable service.
        /// </summary>
        protected override void DoWork()
        {
            // RefreshRequested is raised before any service refreshes. Only services that
            // implement IRefreshService and are active are refreshed, in start order.
            Raise(RefreshRequested);
            foreach (object item in GetServices())
            {
                var service = item as IRefreshService;
                if (service != null && service.IsActive)
                {
                    service.Refresh();
                }
            }
        }

        private static string GetName(object service)
        {
            var named = service as IService;
            // Falls back to the runtime type name for objects without a FriendlyName, so the trace
            // still names them.
            return named != null ? named.FriendlyName : service.GetType().Name;
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                // The handler arrives as a value, so the caller reads the event's handler list
                // once, and a handler removed in the meantime cannot make it null here.
                handler(this, EventArgs.Empty);
            }
        }
    }
}
