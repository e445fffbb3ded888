/*
 * Builds and wires the dashboard's service graph. The constructor derives an application id by
 * hashing a value from the updater settings, reads the entry assembly's product version and pushes
 * the administrator's connection-type limit into DongleService. CreateServices must run first. It
 * creates the shared task manager, starts the operator configuration host and keeps the resulting
 * container in Services, which InitializeServicesProps, CreatePluginsListener, CreateQosService
 * and the task manager lookup read back. InitializeServicesProps then creates the remaining
 * services in dependency order, handing most of them the same task manager, sim helper, routing
 * helper and operator configuration host, and sets back-references once both ends of a cycle
 * exist. The other Create methods hand out single instances on demand; some are wired to Services
 * and some are left bare.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.Dashboard.Settings.ApplicationScope;
using DORLATO.Dashboard.Settings.UserScope;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Contains the Library factory.
    /// </summary>
    public class LibraryFactory : ILibraryFactory
    {
        /// <summary>
        /// Contains the application id.
        /// </summary>
        private string _applicationId;

        /// <summary>
        /// Contains the version info.
        /// </summary>
        private VersionInfo _versionInfo;

        /// <summary>
        /// Contains the services.
        /// </summary>
        private IServices _services;

        /// <summary>
        /// Ctor.
        /// </summary>
        public LibraryFactory()
        {
            // Update ApplicationId
            string id = DetermineApplicationId();

            // The id is the updater id when that setting is non-empty, otherwise the fallback id,
            // passed through HashHelper.GetMD5Hash. Changing either setting therefore yields a
            // different ApplicationId.
            ApplicationId = HashHelper.GetMD5Hash(id, false);

            // Locate the assembly used to start the application
            var callingAssembly = Assembly.GetEntryAssembly();

            // Extract the version info
            EntryAssemblyVersionInfo = new VersionInfo();

            // This runs before the entry-assembly check, so it happens even when that check
            // returns early. The property setter stores nothing in this class; it passes the value
            // to DongleService.SetAdminAllowedConnectionType.
            AdminAllowedMobileConnectionType = DongleSettings.Default.AdminAllowedConnectionType;

            // Assembly.GetEntryAssembly returns null when no managed entry point started the
            // process, for example when hosted from unmanaged code. The version then falls back to
            // new Version(), which is 0.0.
            if (callingAssembly == null)
            {
                EntryAssemblyVersionInfo.CurrentVersion = new Version();

                // Returning here skips the file-version read, which needs the assembly's file
                // location.
                return;
            }

            // The product version of the entry assembly's file is reported, not its assembly
            // version.
            var fileVersionInfo = FileVersionInfo.GetVersionInfo(callingAssembly.Location);

            EntryAssemblyVersionInfo.CurrentVersion = new Version(fileVersionInfo.ProductVersion);
        }

        /// <summary>
        /// Id qui determine l'ensemble des configuration persistentes de l'application.
        /// </summary>
        public string ApplicationId
        {
            get { return _applicationId; }
            // Assigned only once, by the constructor.
            private set { _applicationId = value; }
        }

        /// <summary>
        /// Gets the entry assembly version infos.
        /// </summary>
        public VersionInfo EntryAssemblyVersionInfo
        {
            get { return _versionInfo; }
            // Assigned in the constructor before the null-assembly branch, so it is set on both
            // paths; only its CurrentVersion differs between them.
            private set { _versionInfo = value; }
        }

        /// <summary>
        /// Gets the services.
        /// </summary>
        public IServices Services
        {
            get { return _services; }
            // Null until CreateServices runs and written only there, so every member that reads
            // Services depends on that call having happened.
            private set { _services = value; }
        }

        /// <summary>
        /// S'assure qu'on récupère le type de connection, vérifier qu'il ne dépasse pas
        /// la limite fixée par l'administrateur.
        /// </summary>
        public MobileConnectionType AdminAllowedMobileConnectionType
        {
            // This property has no backing field. Both accessors go straight to static members of
            // DongleService, so the value is shared with all readers of DongleService rather than
            // held per factory.
            get => DongleService.GetAdminAllowedConnectionType();
            set => DongleService.SetAdminAllowedConnectionType(value);
        }

        /// <summary>
        /// Prefers the configured updater id. Null and empty both count as unset and select the
        /// fallback id.
        /// </summary>
        private static string DetermineApplicationId()
        {
            if (!string.IsNullOrEmpty(UpdaterSettings.Default.UpdaterId))
            {
                return UpdaterSettings.Default.UpdaterId;
            }

            return UpdaterSettings.Default.FallbackUpdaterId;
        }

        /// <summary>
        /// Creates the services.
        /// </summary>
        /// <returns>The dashboard services.</returns>
        public IServices CreateServices()
        {
            // One task manager serves the whole graph. It is stored in the container, and
            // InitializeServicesProps reads it back from there to hand to each refreshing service.
            ITaskManager taskManager = Factory.Instance.Helpers.CreateTaskManager();

            // Operator configuration service
            MinimalServiceHost operatorConfigurationService = new MinimalServiceHost { TaskManager = taskManager };

            // Start the service
            ((MinimalService)operatorConfigurationService).Start();

            // The operator configuration host is started just before, so the plugin service
            // receives a host that is already running.
            PluginService pluginsHandler = new PluginService { TaskManager = taskManager };
            pluginsHandler.SetOperatorConfigurationService(operatorConfigurationService);

            // Only these members are filled here; InitializeServicesProps adds the dongle, wifi
            // and the other services to this same object. Storing it in Services is what later
            // factory members rely on.
            Services = new DashboardServices
                           {
                               TaskManager = taskManager,
                               NotificationWindowsService = new NotificationWindowsService(),
                               SingleInstanceService = new SingleInstanceManager(),
                               PluginsHandler = pluginsHandler,
                               OperatorConfigurationService = operatorConfigurationService,
                               Launcher = Factory.Instance.Helpers.CreateProcessLauncherHelper()
                           };

            // Return the services
            return Services;
        }

        /// <summary>
        /// Initializes the services properties.
        /// </summary>
        /// <param name="services">The services.</param>
        public void InitializeServicesProps(IServices services)
        {
            // The parameter is expected to be the container CreateServices built. The task manager
            // and operator configuration host come from it, while the process helper below comes
            // from the factory's own Services.
            ITaskManager taskManager = services.TaskManager;

            // Helpers
            services.RoutingHelper = Factory.Instance.Helpers.CreateRoutingHelper();
            // This reads Services, not the parameter, so CreateServices must have run first; while
            // Services is null this line throws NullReferenceException.
            services.ProcessHelper = Services.Launcher.ProcessHelper;
            // The first launch is the one the installation left pending at the admin service; told
            // once, it is pending no more.
            services.IsFirstLaunch = services.ProcessHelper.ShouldFinishInstall(FinishInstallReason.FirstLaunch) != FinishInstallReason.None;
            if (services.IsFirstLaunch)
            {
                services.ProcessHelper.RemoveFinishInstall(FinishInstallReason.FirstLaunch);
            }
            // The adapters helper is the routing helper object itself, cast to a second interface.
            // The cast throws InvalidCastException if the created routing helper does not
            // implement IAdaptersHelper.
            services.AdaptersHelper = (IAdaptersHelper)services.RoutingHelper;
            services.RemoteAssistanceHelper = Factory.Instance.Helpers.CreateRemoteAssistanceHelper();
            // The remote assistance helper launches processes through the same launcher the
            // container holds.
            services.RemoteAssistanceHelper.ProcessLauncher = services.Launcher;
            services.WindowsServicesHelper = Factory.Instance.Helpers.CreateWindowsServicesHelper();
            services.UserAccountHelper = Factory.Instance.Helpers.CreateUserAccountHelper();

            // Get devices service
            DevicesService devicesService = new DevicesService();
            // The devices service is wired before the wifi service exists; it receives the wifi
            // service once that is built.
            devicesService.SetAdaptersHelper(services.AdaptersHelper);
            devicesService.SetProcessLauncherHelper(services.Launcher);
            devicesService.SetProcessHelper(services.ProcessHelper);
            ((RefreshService)devicesService).TaskManager = taskManager;
            services.DevicesService = devicesService;

            // Create sim helper
            ISimHelper simHelper = Factory.Instance.Helpers.CreateSimHelper();

            // Wifi configuration service
            WifiConfigurationService wifiConfigurationService = new WifiConfigurationService();
            // A single-plugin provider that looks up the named wifi configuration group through
            // the operator configuration host. The ads updater below builds the same kind of
            // provider for another group.
            OperatorPluginsUserSingleProvider<IWifiConfiguration> wifiConfigurationPlugins =
                new OperatorPluginsUserSingleProvider<IWifiConfiguration>();
            wifiConfigurationPlugins.SetOperatorConfigurationService(services.OperatorConfigurationService);
            wifiConfigurationPlugins.SetGroupName(PluginsGroups.Default.WifiConfiguration);
            wifiConfigurationService.SetConfigurationPlugins(wifiConfigurationPlugins);
            services.WifiConfigurationService = wifiConfigurationService;

            // Adapter stats service
            IAdapterStatsHelper wifiAdaptersStatsHelper = CreateAdapterStatsHelper();
            // This helper comes from CreateAdapterStatsHelper, so it is a ConnectionStatsService
            // with the ESSID flag on, sharing the container's routing helper.
            wifiAdaptersStatsHelper.RoutingHelper = services.RoutingHelper;

            // Wifi service
            WifiService wifiService = new WifiService
                                          {
                                              AutoRefresh = true,
                                              Interval = Wifi.Default.RefreshInterval
                                          };
            // The wifi service refreshes on its own at the wifi refresh interval and shares the
            // adapters and routing helpers with the devices, LAN and VPN services.
            wifiService.SetOperatorConfigurationService(services.OperatorConfigurationService);
            wifiService.SetWifiConfigurationService(services.WifiConfigurationService);
            ((RefreshService)wifiService).TaskManager = taskManager;
            wifiService.SetAdaptersHelper(services.AdaptersHelper);
            wifiService.SetRoutingHelper(services.RoutingHelper);
            wifiService.SetAdapterStatsHelper(wifiAdaptersStatsHelper);
            // Available networks are kept ordered by WifiPrioritySorter.
            wifiService.AvailableNetworks.SortComparer = new WifiPrioritySorter();
            // Closes the devices-to-wifi link left open when the devices service was built.
            devicesService.SetWifiService(wifiService);
            services.WifiService = wifiService;

            // Sim repositories service
            ISimRepositoriesService simRepositoriesService =
                new SimRepositoriesService
                    {
                        SimHelper = simHelper
                    };

            // Sms store helper
            ISmsStoreHelper smsHistoryHelper = Factory.Instance.Helpers.CreateSmsStoreHelper();
            // The SMS store helper is also cast to RefreshService to receive the task manager, so
            // the helper the factory returns must derive from RefreshService or that cast throws
            // InvalidCastException.
            smsHistoryHelper.SimHelper = simHelper;
            ((RefreshService)smsHistoryHelper).TaskManager = taskManager;

            // Sms store service
            SmsStoreService smsStoreService = new SmsStoreService
                                                  {
                                                      SimRepositoriesService = simRepositoriesService,
                                                      SimHelper = simHelper,
                                                      TaskManager = taskManager,
                                                      SmsStoreHelper = smsHistoryHelper
                                                  };
            // The SMS store service and the MSISDN service built next receive the same
            // repositories, sim helper and SMS store helper instances.
            smsStoreService.SetOperatorConfigurationService(services.OperatorConfigurationService);

            // Msisdn service
            MsisdnService msisdnService = new MsisdnService();
            // The MSISDN service's PhoneNumberReceived event is hooked to the configuration
            // updater further down.
            msisdnService.SetSimRepositoriesService(simRepositoriesService);
            msisdnService.SetOperatorConfigurationService(services.OperatorConfigurationService);
            msisdnService.SetSimHelper(simHelper);
            msisdnService.SetTaskManager(taskManager);
            msisdnService.SetSmsStoreHelper(smsHistoryHelper);

            // Mobile network info service
            IMobileNetworkInfoService mobileNetworkInfoService =
                new MobileNetworkInfoService { SimHelper = simHelper, AutoRefresh = true };
            ((RefreshService)mobileNetworkInfoService).TaskManager = taskManager;

            PhoneContactsService phoneContactsService = new PhoneContactsService();
            phoneContactsService.SetSimHelper(simHelper);
            ((RefreshService)phoneContactsService).TaskManager = taskManager;

            // The sim service bundles the SIM-side services. The container does not hold it
            // directly; later code reaches it through DongleService.SimService.
            SimService simService =
                new SimService
                    {
                        SimHelper = simHelper,
                        TaskManager = taskManager,
                        SmsStoreService = smsStoreService,
                        MsisdnService = msisdnService,
                        MobileNetworkInfoService = mobileNetworkInfoService,
                        SimRepositoriesService = simRepositoriesService,
                        PhoneContactsService = phoneContactsService
                    };

            // Usage service
            UsageService usageService = new UsageService();
            ((RefreshService)usageService).TaskManager = taskManager;
            // Stored now so the connection stats service can take it from the container. Its
            // DongleService is set only after the dongle service exists.
            services.UsageService = usageService;

            // Lan service
            LanService lanService = new LanService();
            lanService.SetAdaptersHelper(services.AdaptersHelper);
            lanService.SetRoutingHelper(services.RoutingHelper);
            lanService.TaskManager = taskManager;
            services.LanService = lanService;

            // Connection stats service
            ConnectionStatsService2 connectionStatsService =
                new ConnectionStatsService2
                    {
                        Interval = RasSettings.Default.ConnectionStatsLongInterval,
                        AutoRefresh = true
                    };
            ((RefreshService)connectionStatsService).AvoidQuickRefresh = false;
            ((RefreshService)connectionStatsService).TaskManager = taskManager;
            // Connection stats refresh at the long interval with quick-refresh avoidance off. They
            // combine the LAN, wifi, repositories and usage services, so all four must be built
            // before this point.
            connectionStatsService.SetLanService(services.LanService);
            connectionStatsService.SetWifiService(services.WifiService);
            connectionStatsService.SetSimRepositoriesService(simRepositoriesService);
            connectionStatsService.SetUsageService(services.UsageService);
            services.ConnectionStatsService = connectionStatsService;

            // Dongle service
            DongleService dongleService =
                new DongleService
                    {
                        SimService = simService,
                        DevicesService = devicesService
                    };
            // The dongle service links the sim and devices services with connection statistics and
            // routing.
            dongleService.SetOperatorConfigurationService(services.OperatorConfigurationService);
            dongleService.SetConnectionStatsService(services.ConnectionStatsService);
            dongleService.SetRoutingHelper(services.RoutingHelper);
            dongleService.TaskManager = taskManager;
            services.DongleService = dongleService;

            // The plugin service was created in CreateServices without a dongle and receives one
            // only here.
            services.PluginsHandler.DongleService = services.DongleService;

            // Closes the usage-to-dongle link left open when the usage service was stored.
            services.UsageService.DongleService = services.DongleService;

            // Connection switcher service
            ConnectionSwitcher connectionSwitcherService =
                new ConnectionSwitcher
                    {
                        AutoRefresh = true,
                        Interval = Qos.Default.StartInterval,
                        DongleService = services.DongleService,
                        QosService = new QosService { RoutingHelper = services.RoutingHelper }
                    };
            ((RefreshService)connectionSwitcherService).TaskManager = taskManager;
            // The QoS service created inline here is later read back through
            // connectionSwitcherService.QosService, so the wifi authenticator and the reports
            // service use this same QoS instance.
            services.ConnectionSwitcher = connectionSwitcherService;

            // Wifi authenticator service
            WifiAuthenticationService wifiAuthenticatorService =
                new WifiAuthenticationService
                    {
                        AutoRefresh = true
                    };
            ((RefreshService)wifiAuthenticatorService).AvoidQuickRefresh = true;
            ((RefreshService)wifiAuthenticatorService).AvoidQuickRefreshWaitTime = Wifi.Default.AuthenticationQuickRefresh;
            // The authenticator refreshes on its own with quick-refresh avoidance on and its wait
            // time from Wifi settings. Its interval comes from the not-authenticated setting.
            wifiAuthenticatorService.Interval = Wifi.Default.WisprNotAuthenticatedInterval;

            wifiAuthenticatorService.SetWifiService(wifiService);
            wifiAuthenticatorService.SetQosService(connectionSwitcherService.QosService);
            // The sim service is handed over twice: once as the SIM service, read back through the
            // dongle, and once as the commands proxy.
            wifiAuthenticatorService.SetSimService(services.DongleService.SimService);
            wifiAuthenticatorService.SetCommandsProxy(simService);
            wifiAuthenticatorService.SetPluginsService(services.PluginsHandler);
            ((RefreshService)wifiAuthenticatorService).TaskManager = taskManager;

            services.WifiAuthenticatorService = wifiAuthenticatorService;

            // Command arguments service
            services.CommandArgumentsService = new CommandArgumentsService();

            // Application updater service
            ApplicationUpdaterService applicationUpdaterService =
                new ApplicationUpdaterService
                    {
                        AutoRefresh = true
                    };
            // Both the application and the configuration updaters receive the container object
            // itself, so members assigned to it after this point land on the object they hold.
            applicationUpdaterService.SetProcessHelper(services.ProcessHelper);
            applicationUpdaterService.SetUserAccountHelper(services.UserAccountHelper);
            applicationUpdaterService.Services = services;
            applicationUpdaterService.SetSimHelper(simHelper);
            ((RefreshService)applicationUpdaterService).TaskManager = taskManager;
            services.ApplicationUpdaterService = applicationUpdaterService;

            // Configuration updater service
            ConfigurationUpdater configurationUpdaterService =
                new ConfigurationUpdater
                    {
                        AutoRefresh = true,
                        Services = services
                    };
            configurationUpdaterService.SetSimHelper(simHelper);
            ((RefreshService)configurationUpdaterService).TaskManager = taskManager;
            services.ConfigurationUpdaterService = configurationUpdaterService;

            // The remote configuration is asked for the line's number (none is asked without it),
            // so it is asked again once the number is known.
            msisdnService.PhoneNumberReceived += (sender, e) => configurationUpdaterService.RefreshImmediatly(false);
            // Adds the updater to the proxy
            simService.AddUpdater((IUpdaterService<ConfigurationUpdateInfo>)services.ConfigurationUpdaterService);
            // The connection switcher gets the configuration updater now. Its main connection
            // service is set only once that service is built.
            connectionSwitcherService.SetConfigurationUpdater(services.ConfigurationUpdaterService);

            // Ads updater service
            AdsUpdaterService adsUpdaterService = new AdsUpdaterService();
            OperatorPluginsUserSingleProvider<IAdsConfigurationService> adsConfigurationPlugins =
                new OperatorPluginsUserSingleProvider<IAdsConfigurationService>();
            adsConfigurationPlugins.SetOperatorConfigurationService(services.OperatorConfigurationService);
            adsConfigurationPlugins.SetGroupName(PluginsGroups.Default.AdsConfiguration);
            adsUpdaterService.SetAdsConfigurationPlugins(adsConfigurationPlugins);
            services.AdsUpdaterService = adsUpdaterService;

            // Consumption updater service
            ConsumptionService consumptionService = new ConsumptionService();
            // Consumption does not refresh on its own. It takes the configuration updater built
            // above, so this block must stay after that one.
            consumptionService.SetConfigurationUpdater(services.ConfigurationUpdaterService);
            consumptionService.SetSimRepositoriesService(simRepositoriesService);
            consumptionService.AutoRefresh = false;
            consumptionService.Services = services;
            consumptionService.SetSimHelper(simHelper);
            ((RefreshService)consumptionService).TaskManager = taskManager;
            services.ConsumptionService = consumptionService;

            // Prerequisites service
            PrerequisitesService prerequisitesService = new PrerequisitesService();
            // Prerequisites use the wifi helper owned by the wifi service rather than a separate
            // one.
            prerequisitesService.SetWifiHelper(wifiService.WifiHelper);
            services.PrerequistesService = prerequisitesService;

            // Vpn service
            VpnManager vpnService = new VpnManager();
            // The VPN manager gets devices, adapters, routing and LAN here. It gets its connection
            // manager later, because that manager itself takes the VPN service.
            vpnService.SetDevicesService(services.DevicesService);
            vpnService.SetAdaptersHelper(services.AdaptersHelper);
            vpnService.SetRoutingHelper(services.RoutingHelper);
            vpnService.SetLanService(services.LanService);
            services.VpnService = vpnService;

            // Services bar items
            services.ServicesBarItemsService =
                new ServicesBarService
                    {
                        OperatorConfigurationService = services.OperatorConfigurationService,
                        SimRepositoriesService = services.DongleService.SimService.SimRepositoriesService,
                        ConfigurationUpdater = (IUpdaterService<ConfigurationUpdateInfo>)services.ConfigurationUpdaterService,
                        VpnService = services.VpnService
                    };

            // Main connection
            MainConnectionService mainConnectionService = new MainConnectionService();
            // The main connection service draws on wifi, wifi authentication, dongle, adapters,
            // LAN and connection stats, so it is built after all of them.
            mainConnectionService.SetWifiService(wifiService);
            mainConnectionService.SetWifiAuthenticatorService(services.WifiAuthenticatorService);
            mainConnectionService.SetDongleService(services.DongleService);
            mainConnectionService.SetAdaptersHelper(services.AdaptersHelper);
            mainConnectionService.SetLanService(services.LanService);
            mainConnectionService.SetConnectionStatsService(services.ConnectionStatsService);
            mainConnectionService.TaskManager = taskManager;
            services.MainConnectionService = mainConnectionService;

            // Closes the switcher-to-main-connection link; the switcher was built before the main
            // connection service.
            connectionSwitcherService.SetMainConnectionService(services.MainConnectionService);

            // Plugins handler new instances
            services.WebHelper = Factory.Instance.Helpers.CreateWebHelper();
            // The plugin helper receives the whole container, so it is built near the end, when
            // most members are filled.
            services.PluginsHandler.PluginHelper = GeneratePluginHelper(services);
            services.PluginsHandler.ConfigurationUpdater = services.ConfigurationUpdaterService;

            // Enregistrement du service flasher
            services.FlasherService = new FlasherService();

            // Registration des états SIM
            RegistrationStateWatcher registrationStatesWatcher = new RegistrationStateWatcher
                                                                     {
                                                                         MobileNetworkInfo = mobileNetworkInfoService
                                                                     };
            // The registration watcher follows the same mobile network info service the sim
            // service holds and runs on the shared task manager.
            registrationStatesWatcher.SetTaskManager(taskManager);
            services.SimRegistrationStatesWatcher = registrationStatesWatcher;

            // Enregistrement du service d'ouverture de fichier
            FileLauncher fileLauncher = new FileLauncher();
            // The file launcher takes its ignore timeout from global settings. It uses the dongle
            // service as its file manager and the container's launcher to open files.
            fileLauncher.SetLaunchTimeout(GlobalSettings.Default.LaunchIgnoreTimeout);
            fileLauncher.SetFileManager(services.DongleService);
            fileLauncher.SetProcessLauncherHelper(services.Launcher);
            services.FileLauncher = fileLauncher;

            // Url decorator service
            UrlDecoratorService urlDecoratorService = new UrlDecoratorService();
            urlDecoratorService.SetOperatorConfiguration(services.OperatorConfigurationService);
            urlDecoratorService.SetFileLauncher(services.FileLauncher);

            // Url decorator updater service
            UrlDecoratorUpdater urlDecoratorUpdater =
                new UrlDecoratorUpdater
                    {
                        Services = services
                    };
            // Unlike most updaters here, this one does not refresh on its own and has
            // SwallowErrors on. It is reached only through the URL decorator service, not stored
            // in the container.
            urlDecoratorUpdater.SetSimHelper(simHelper);
            ((RefreshService)urlDecoratorUpdater).TaskManager = taskManager;
            urlDecoratorUpdater.AutoRefresh = false;
            urlDecoratorUpdater.SwallowErrors = true;
            urlDecoratorService.SetUrlDecoratorUpdater(urlDecoratorUpdater);

            services.UrlDecoratorService = urlDecoratorService;

            // Windows update service
            WindowsUpdateService windowsUpdateService = new WindowsUpdateService();
            // Windows update works with the same devices service and process helper as the rest of
            // the graph.
            windowsUpdateService.SetDevicesService(devicesService);
            windowsUpdateService.SetProcessHelper(services.ProcessHelper);
            windowsUpdateService.SetTaskManager(taskManager);
            services.WindowsUpdateService = windowsUpdateService;

            // Connection Manager service
            MainConnectionManager connectionManager = new MainConnectionManager
                                                          {
                                                              DongleService = services.DongleService,
                                                              VpnService = services.VpnService,
                                                              LanService = services.LanService,
                                                              WifiService = services.WifiService,
                                                              ConnectionSwitcherService = services.ConnectionSwitcher
                                                          };
            // The connection manager combines dongle, VPN, LAN, wifi and the switcher. It must
            // exist before the VPN manager and the reports service receive it.
            connectionManager.SetMainConnectionService(services.MainConnectionService);
            services.ConnectionManager = connectionManager;

            // Vpn connection manager
            vpnService.SetConnectionManager(services.ConnectionManager);

            // Reports service
            ReportsService reportsService = new ReportsService
                                                {
                                                    WifiService = wifiService,
                                                    DongleService = services.DongleService
                                                };
            // Reports take the widest set of dependencies, so they are built last. The QoS service
            // is read through the connection switcher, and most of the others through the
            // container.
            reportsService.SetConnectionManager(services.ConnectionManager);
            reportsService.SetConnectionSwitcherService(connectionSwitcherService);
            reportsService.SetConnectionStatsService(services.ConnectionStatsService);
            reportsService.SetMobileNetworkInfoService(mobileNetworkInfoService);
            reportsService.SetQosService(connectionSwitcherService.QosService);
            reportsService.SetOperatorConfigurationService(services.OperatorConfigurationService);
            reportsService.SetConfigurationUpdateService((IUpdaterService<ConfigurationUpdateInfo>)services.ConfigurationUpdaterService);
            reportsService.SetWifiAuthenticatorService(services.WifiAuthenticatorService);
            reportsService.SetServicesBarItemsService(services.ServicesBarItemsService);
            reportsService.SetMainConnectionService(services.MainConnectionService);
            reportsService.SetUserSettings(services.UserSettings);
            reportsService.SetNotificationWindowsService(services.NotificationWindowsService);
            reportsService.SetConsumptionService(services.ConsumptionService);
            // Reports refresh on their own and have SwallowErrors on.
            reportsService.AutoRefresh = true;
            reportsService.SwallowErrors = true;
            ((RefreshService)reportsService).TaskManager = taskManager;

            // Inject the reports configuration
            reportsService.SetConfiguration(LibrarySettings.Default.Configuration);

            // The reports service is the last member the container receives.
            services.ReportsService = reportsService;
        }

        /// <summary>
        /// Generate the main class that will access the published objects by plugins.
        /// </summary>
        /// <param name="services">The services.</param>
        /// <returns>The plugin helper.</returns>
        private static IPluginHelper GeneratePluginHelper(IServices services)
        {
            // The helper holds the whole container, which is how plugins reach the published
            // services.
            PluginHelper pluginHelper = new PluginHelper();
            pluginHelper.SetServices(services);
            return pluginHelper;
        }

        /// <summary>
        /// Creates the RAS service.
        /// </summary>
        /// <returns>The dongle connection service. Class type <see cref="MobileConnection"/>.</returns>
        public IDongleConnectionService CreateRasService()
        {
            // Nothing is set on the new connection here.
            return new MobileConnection();
        }

        /// <summary>
        /// Creates the NDIS service.
        /// </summary>
        /// <returns>The dongle connection service. Class type <see cref="NdisDongleConnection"/>.</returns>
        public IDongleConnectionService CreateNdisService(INdisApiHelperFactory ndisAPiHelperFactory)
        {
            NdisDongleConnection ndisService = new NdisDongleConnection();
            // The NDIS API helper factory is handed over before the connection is returned.
            ndisService.InitNdisApiHelper(ndisAPiHelperFactory);
            return ndisService;
        }

        /// <summary>
        /// Creates the states watcher service.
        /// </summary>
        /// <typeparam name="T">Type of state to watch.</typeparam>
        /// <returns>The instance of states watcher service.</returns>
        public IStatesWatcherService<T> CreateStatesWatcherService<T>()
        {
            StateWatcher<T> statesWatcher = new StateWatcher<T>();
            // This also works before CreateServices. In that case the watcher gets its own new
            // task manager rather than the shared one.
            statesWatcher.SetTaskManager(GetOrCreateTaskManager());
            return statesWatcher;
        }

        /// <summary>
        /// Creates the async to sync helper.
        /// </summary>
        /// <typeparam name="T">Type of result for the async to sync helper.</typeparam>
        /// <returns>The instance of async to sync helper.</returns>
        public IAsyncToSyncHelper<T> CreateAsyncToSyncHelper<T>()
        {
            return new SyncActionRunner<T>();
        }

        /// <summary>
        /// Creates the adapter stats helper.
        /// </summary>
        /// <returns>The instance of adapter stats helper.</returns>
        public IAdapterStatsHelper CreateAdapterStatsHelper()
        {
            ConnectionStatsService adapterStatsHelper = new ConnectionStatsService();
            // The ESSID flag is set on each adapter stats helper made here, including the one the
            // wifi service uses.
            adapterStatsHelper.SetHasEssid(true);
            return adapterStatsHelper;
        }
        
        /// <summary>
        /// Creates the plugins listener.
        /// </summary>
        /// <typeparam name="T">The type of the plugin.</typeparam>
        /// <returns>The instance of plugins listener.</returns>
        public IPluginsListener<T> CreatePluginsListener<T>() where T : class
        {
            PluginsListener<T> pluginsListener = new PluginsListener<T>();
            // This reads Services, so CreateServices must have run. The listener is started before
            // it is returned, so callers receive one that is already running.
            pluginsListener.SetPluginsService(Services.PluginsHandler);
            pluginsListener.SetThreadsHelper(Services.TaskManager.ThreadsHelper);

            // Start the listener
            pluginsListener.Start();

            // Return the listener
            return pluginsListener;
        }

        /// <summary>
        /// Creates the WISPr service.
        /// </summary>
        /// <returns>The instance of WISPr service.</returns>
        public IWisprService CreateWisprService()
        {
            WisprService wisprService = new WisprService();
            ISelector<WifiConnectionInfo, IWisprClient> wisprClients =
                CreatePluginsSelector<WifiConnectionInfo, IWisprClient>(
                    PluginsGroups.Default.WisprClients);
            // The selector is initialized here, before the WISPr service receives it, because
            // CreatePluginsSelector only sets the group name.
            wisprClients.Initialize();
            wisprService.SetWisprClientSelector(wisprClients);
            return wisprService;
        }

        /// <summary>
        /// Creates the plugins selector.
        /// </summary>
        /// <typeparam name="TKey">The type of the key.</typeparam>
        /// <typeparam name="TType">The type of the plugin type.</typeparam>
        /// <param name="groupName">Name of the group.</param>
        /// <returns>The instance of plugins selector.</returns>
        public ISelector<TKey, TType> CreatePluginsSelector<TKey, TType>(string groupName)
            where TType : class, IPluginSupport<TKey>
        {
            PluginsSelector<TKey, TType> pluginsSelector = new PluginsSelector<TKey, TType>();
            pluginsSelector.SetGroupName(groupName);
            return pluginsSelector;
        }

        /// <summary>
        /// Creates the devices service.
        /// </summary>
        /// <returns>The instance of devices service.</returns>
        public IDevicesService CreateDevicesService()
        {
            // Unlike the devices service built in InitializeServicesProps, this instance gets no
            // helpers, task manager or wifi service.
            return new DevicesService();
        }

        /// <summary>
        /// Creates the dongle service.
        /// </summary>
        /// <returns>The instance of dongle service.</returns>
        public IDongleService CreateDongleService()
        {
            // A bare instance, with none of the sim, devices or connection stats wiring that
            // InitializeServicesProps applies.
            return new DongleService();
        }

        /// <summary>
        /// Creates the sim service.
        /// </summary>
        /// <returns>The instance of sim service.</returns>
        public ISimService CreateSimService()
        {
            // A bare instance, with no sim helper, task manager or sub-services set.
            return new SimService();
        }

        /// <summary>
        /// Creates the SMS store service.
        /// </summary>
        /// <returns>The instance of SMS store service.</returns>
        public ISmsStoreService CreateSmsStoreService()
        {
            return new SmsStoreService();
        }

        /// <summary>
        /// Creates the mobile network information service.
        /// </summary>
        /// <returns>The instance of mobile network information service.</returns>
        public IMobileNetworkInfoService CreateMobileNetworkInfoService()
        {
            return new MobileNetworkInfoService();
        }

        /// <summary>
        /// Creates the QoS service.
        /// </summary>
        /// <returns>The instance of QoS service. The instance is of type <see cref="QosService"/>.</returns>
        public IQosService CreateQosService()
        {
            // This reads Services, so CreateServices must have run. The routing helper it copies
            // is the one InitializeServicesProps assigns to the container.
            return new QosService { RoutingHelper = Services.RoutingHelper };
        }

        /// <summary>
        /// Gets the task manager from services or manually create a new one.
        /// </summary>
        /// <returns>The instance of <see cref="ITaskManager"/>.</returns>
        private ITaskManager GetOrCreateTaskManager()
        {
            ITaskManager taskManager = null;

            if (Services != null)
            {
                taskManager = Services.TaskManager;
            }

            // A new task manager is made both while Services is null and when the container holds
            // none. For example, each call before CreateServices yields a fresh, unshared task
            // manager.
            return taskManager ?? Factory.Instance.Helpers.CreateTaskManager();
        }

        /// <summary>
        /// Creates the multiple persistents elements helper.
        /// </summary>
        /// <returns>The instance of multiple persistents elements helper.</returns>
        public IMultiplePersistentsElementsHelper CreateMultiplePersistentsElementsHelper()
        {
            // Follows the same task manager rule as the states watcher, so it shares the
            // container's task manager only after CreateServices.
            return new MultiplePersistentsElements
                       {
                           TaskManager = GetOrCreateTaskManager()
                       };
        }
    }
}
