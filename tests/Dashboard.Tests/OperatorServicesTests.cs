using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Helpers;
using DORLATO.Dashboard.Library.Properties;
using Dashboard.Stubs.OperatorWeb;
using Xunit;
using Factory = DORLATO.DashBoard.Core.Factory;
using MainConnectionType = DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType;

namespace Dashboard.Tests
{
    /// <summary>
    /// The operator configurations (001, 002) and the service plug-ins, loaded from out/app/ as
    /// the program loads them, with the operator's web services stood in by stubs/operatorweb.
    /// </summary>
    public class OperatorServicesTests : IDisposable
    {
        /// <summary>
        /// Resolved once per process from the build output folder. Every test loads its operators
        /// and plug-ins from there.
        /// </summary>
        private static readonly string AppFolder = FindAppFolder();
        /// <summary>
        /// Temporary folder owned by one test instance. The GUID in its name keeps two instances
        /// from ever sharing a folder.
        /// </summary>
        private readonly string _directory;

        /// <summary>
        /// xUnit builds a new instance for each test, so these assignments run before every test.
        /// They overwrite whatever the previous test left on the shared Factory.
        /// </summary>
        public OperatorServicesTests()
        {
            _directory = Path.Combine(Path.GetTempPath(), "dashboard-operators-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_directory);
            // Both configuration paths point at the throwaway folder, so settings saved by the
            // services land there and are deleted in Dispose.
            Factory.Instance.LocalUserConfigurationPath = _directory;
            Factory.Instance.AllUsersConfigurationPath = _directory;
            Factory.Instance.Lists = new ListsFactory();
            Factory.Instance.SpecificHelpers = new DORLATO.Dashboard.Helpers.Specific.SpecificHelpersFactory();
            // CoreUI is created only when missing. The instance that received the plug-ins' texts
            // on their first load therefore stays in place for later tests.
            if (Factory.Instance.CoreUI == null)
            {
                // The VPN plug-ins of the folder register their texts with it when first loaded.
                Factory.Instance.CoreUI = new DORLATO.Dashboard.CoreUI.CoreUIFactory();
            }
            // The helpers as the client creates them.
            Factory.Instance.Helpers = new DORLATO.Dashboard.Client.Helpers.HelpersFactory();
            Factory.Instance.Library = new Fake<ILibraryFactory>()
                .On("get_ApplicationId", a => "test-installation")
                .On("get_EntryAssemblyVersionInfo", a => new VersionInfo { CurrentVersion = new Version(3, 0, 0, 0) })
                .Object;
            // The static property is set through reflection, and only while it is still null. The
            // formatter is given the international code "33".
            if (SmsNumber.PhoneNumberHelper == null)
            {
                // Set once for the process, from the helpers of the first test that reads a number.
                typeof(SmsNumber).GetProperty("PhoneNumberHelper").SetValue(null, new DORLATO.Dashboard.Interop.PhoneNumberFormatter { InternationalCode = "33" }, null);
            }

            // These writes change only the in-memory values of Default. Dispose reloads them so
            // they do not leak into the next test.
            ExternalAssembliesSettings.Default["OperatorsPath"] = Path.Combine(AppFolder, "Operators");
            ExternalAssembliesSettings.Default["PluginsPath"] = Path.Combine(AppFolder, "Plugins");
            ExternalAssembliesSettings.Default["PluginsAvoidQuickRefresh"] = false;
        }

        /// <summary>
        /// Runs after each test. It restores settings first, then removes the temporary folder.
        /// </summary>
        public void Dispose()
        {
            // Reload discards in-memory changes such as the update and configuration URLs that the
            // tests set.
            ExternalAssembliesSettings.Default.Reload();
            UpdaterSettings.Default.Reload();
            // An IOException while deleting, for example from a file still held open, is
            // swallowed. A leftover temporary folder does not fail the test.
            try
            {
                Directory.Delete(_directory, true);
            }
            catch (IOException)
            {
            }
        }

        // --- Operator selection ---------------------------------------------------------

        [Fact]
        public void OperatorIsSelectedFromTheImsiOrForced()
        {
            // The host reads the operator configurations from the OperatorsPath set in the
            // constructor.
            var host = new MinimalServiceHost();
            host.Start();
            // Exactly two configurations are expected. They are sorted before comparing, so the
            // load order does not matter.
            Assert.Equal(new[] { "3123", "GARRITRO" }, host.Operators.Select(o => o.Code).OrderBy(c => c));

            // The IMSI starts with 20810, so it matches the GARRITRO pattern "^20810", which is
            // anchored at the start.
            IOperatorConfiguration garritro = host.Select(new OperatorSelectionKey { Imsi = "208100123456789" });
            Assert.Equal("GARRITRO", garritro.Code);
            Assert.Equal("/Dashboard.Operators.GARRITRO;component/Resources/Logo.png", garritro.Logo);
            Assert.Equal("^20810", garritro.ImsiMetricsOf().Single());

            // The DORLATO configuration by its code, and as the defaults of an unknown SIM.
            Assert.Equal("3123", host.Select(new OperatorSelectionKey { Code = "3123" }).Code);
            // This IMSI does not start with 20810, so no pattern matches. Selection falls back to
            // the 3123 configuration, whose URLs are empty strings.
            IOperatorConfiguration unknown = host.Select(new OperatorSelectionKey { Imsi = "234150000000000" });
            Assert.Equal("3123", unknown.Code);
            Assert.Equal("DORLATO", unknown.Name);
            Assert.Equal(string.Empty, unknown.Urls.Consumption);
            Assert.Equal(string.Empty, unknown.MsisdnRetrievalConfiguration.MobileWebServiceUrl);

            // The GARRITRO switch wins over the SIM.
            host.ForceOperator("GARRITRO");
            // After ForceOperator, Current is the forced configuration. An IMSI that would
            // otherwise select 3123 also gets GARRITRO.
            Assert.Equal("GARRITRO", host.Current.Code);
            Assert.Equal("GARRITRO", host.Select(new OperatorSelectionKey { Imsi = "234150000000000" }).Code);
        }

        // --- Application update ----------------------------------------------------------

        [Fact]
        public void NewerReleaseIsFoundAndItsFileDownloaded()
        {
            // The stub server is disposed at the end of the using block, after both update checks.
            using (var server = new OperatorWebServer())
            {
                byte[] setup = Encoding.UTF8.GetBytes("setup of 3.1");
                server.Files["setup.exe"] = setup;
                server.ReleaseFile = "setup.exe";
                server.ReleaseVersion = new Version(3, 1, 0, 0);
                // The updater reads its address from the shared UpdaterSettings. Dispose reloads
                // that value.
                UpdaterSettings.Default["ApplicationUpdateUrl"] = server.BaseAddress + "update";

                ApplicationUpdaterService updater = CreateUpdater<ApplicationUpdaterService, ApplicationUpdateInfo>(new ApplicationUpdaterService());
                var states = new List<UpdateState>();
                updater.UpdateEnded += (s, e) => states.Add(e.State);
                updater.Start();
                // The assertion right after this call expects the UpdateEnded event to have been
                // raised by the time the call returns.
                updater.RefreshImmediatly(true);
                // The release version 3.1 is newer than the installed 3.0 reported by the Library
                // fake. The check ends in Updated, and the file is written under DestinationPath.
                Assert.Equal(UpdateState.Updated, Assert.Single(states));
                Assert.Equal(setup, File.ReadAllBytes(Path.Combine(updater.DestinationPath, "setup.exe")));

                // The client has the release already: nothing is offered.
                server.ReleaseVersion = new Version(3, 0, 0, 0);
                // A new updater is built so that nothing carries over from the first run. The
                // handler must be attached again to the new instance.
                updater = CreateUpdater<ApplicationUpdaterService, ApplicationUpdateInfo>(new ApplicationUpdaterService());
                states.Clear();
                updater.UpdateEnded += (s, e) => states.Add(e.State);
                updater.Start();
                updater.RefreshImmediatly(true);
                // The release version 3.0 equals the installed version, so the check ends in
                // InfoNotAvailable.
                Assert.Equal(UpdateState.InfoNotAvailable, Assert.Single(states));
            }
        }

        // --- Online balance from the remote configuration ----------------------------

        [Fact]
        public void BalanceIsAskedWhereTheRemoteConfigurationSaysAndKeptWithTheSim()
        {
            using (var server = new OperatorWebServer())
            {
                // The server keys consumption by the installation id from the Library fake. The
                // figures are 300 consumed out of 1000.
                server.Consumption["test-installation"] = new[] { 300.0, 1000.0 };
                UpdaterSettings.Default["ConfigurationUpdateUrl"] = server.BaseAddress + "config";
                var configuration = CreateUpdater<ConfigurationUpdater, DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration.ConfigurationUpdateInfo>(new ConfigurationUpdater());
                var repository = new SimRepository();
                var consumption = CreateUpdater<ConsumptionService, DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration.UserConsumptionInfo>(new ConsumptionService());
                // The consumption service stores its result on the repository returned by
                // get_Current. The test polls that repository below.
                consumption.SetSimRepositoriesService(new Fake<ISimRepositoriesService>().On("get_Current", a => repository).Object);
                consumption.SetConfigurationUpdater(configuration);
                // Both services are started before the refresh, so the consumption service is
                // already running when the new configuration arrives.
                consumption.Start();
                configuration.Start();

                configuration.RefreshImmediatly(true);
                // The consumption service asks the new address after its quick-refresh wait.
                var deadline = DateTime.UtcNow + UpdaterSettings.Default.UpdateQuickRefreshTimeWait + TimeSpan.FromSeconds(15);
                while (DateTime.UtcNow < deadline && repository.UserConsumption == null)
                {
                    System.Threading.Thread.Sleep(10);
                }

                // Single throws unless exactly one credit came back. For that credit, 1000 minus
                // the 300 consumed leaves 700 remaining.
                var credit = repository.UserConsumption.Credits.Single();
                Assert.Equal(300, credit.Consumed);
                Assert.Equal(700, credit.Remains);
            }
        }

        // --- Services bar links decorated -----------------------------------------------

        [Fact]
        public void LinksOfTheOperatorAreDecoratedByItsRulesOthersLaunchedAsTheyAre()
        {
            using (var server = new OperatorWebServer())
            {
                // The server's rule for this address is to append the query "from=dashboard".
                server.Decorations["http://hotspots.operator.example/"] = "from=dashboard";
                var host = new MinimalServiceHost();
                host.Start();
                host.Select(new OperatorSelectionKey { Code = "GARRITRO" });
                // The operator's URL settings are changed in memory for this test. The finally
                // block reloads them, because the host's configuration is shared.
                var urls = (ApplicationSettingsBase)host.Current.Urls;
                try
                {
                    urls["UrlDecorator"] = server.BaseAddress + "UrlDecorator";
                    var started = new List<string>();
                    var launcher = new FileLauncher();
                    // The process launcher fake records each file name instead of starting a
                    // process. The dongle fake reports Connected, so launching is not held back.
                    launcher.SetLaunchTimeout(TimeSpan.FromMinutes(1));
                    launcher.SetProcessLauncherHelper(new Fake<IProcessLauncherHelper>().On("Start", a => { started.Add(((LaunchFile)a[0]).FileName); return null; }).Object);
                    launcher.SetFileManager(new Fake<IDongleService>().On("GetConnectionState", a => ConnectionState.Connected).Object);
                    // With AutoRefresh off, the updater fetches only when the decorator asks.
                    // SwallowErrors keeps a failed fetch from throwing.
                    var updater = CreateUpdater<UrlDecoratorUpdater, ExtendedUpdateInfo<string>>(new UrlDecoratorUpdater { AutoRefresh = false, SwallowErrors = true });
                    var decorator = new UrlDecoratorService();
                    decorator.SetOperatorConfiguration(host);
                    decorator.SetFileLauncher(launcher);
                    decorator.SetUrlDecoratorUpdater(updater);
                    // The decorator is initialized before it is started, after all three
                    // dependencies are set.
                    decorator.Initialize();
                    decorator.Start();

                    // Host, port and path of one of the operator's auto-decorated addresses.
                    launcher.Launch("http://hotspots.operator.example/?near=me");
                    // This address has no decoration rule, so it is launched exactly as given.
                    launcher.Launch("http://www.operator-pro.example/");
                    Assert.Equal(new[] { "http://hotspots.operator.example/?near=me&from=dashboard", "http://www.operator-pro.example/" }, started);
                }
                finally
                {
                    // Restores the operator's UrlDecorator setting for the tests that follow.
                    urls.Reload();
                }
            }
        }

        // --- Reports ---------------------------------------------------------------------

        [Fact]
        public void ReportIsSentToTheOperatorOnceItHoldsEnoughSessions()
        {
            using (var server = new OperatorWebServer())
            {
                var host = new MinimalServiceHost();
                host.Start();
                host.Select(new OperatorSelectionKey { Code = "GARRITRO" });
                var urls = (ApplicationSettingsBase)host.Current.Urls;
                // The fake's handler captures this variable, so the value it reports is the one
                // current at the time of each call.
                var type = MainConnectionType.Wifi;
                var main = new Fake<IMainConnectionService>().On("get_MainConnectionType", a => type);
                try
                {
                    urls["QualityReports"] = server.BaseAddress + "ReportService";
                    var reports = new ReportsService();
                    reports.SetOperatorConfigurationService(host);
                    reports.SetMainConnectionService(main.Object);
                    // MinSessions 2 means a report is sent only once it holds two sessions.
                    reports.SetConfiguration(new DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration.ReportConfiguration { MinSessions = 2 });
                    reports.Initialize();

                    // Raising the event lets the service read the connection type, Wifi, which
                    // appears in the report.
                    main.Raise("MainConnectionChanged", this, EventArgs.Empty);
                    // After the first closed session the report holds 1 session, which is below
                    // the minimum of 2, so nothing is posted.
                    reports.CloseSession();
                    Assert.Empty(server.Reports);

                    // The second closed session brings the count to 2. The report is posted with
                    // both ReportSession elements and the installation id.
                    reports.CloseSession();
                    string report = Assert.Single(server.Reports);
                    Assert.Equal(2, System.Xml.Linq.XDocument.Parse(report).Descendants("ReportSession").Count());
                    Assert.Contains("test-installation", report);
                    Assert.Contains("Wifi", report);
                    // Sending the report empties its session list, so the count starts again from
                    // zero.
                    Assert.Empty(reports.Report.Sessions);
                }
                finally
                {
                    urls.Reload();
                }
            }
        }

        /// <summary>
        /// An updater wired as LibraryFactory wires it, over stand-in services: no device, no
        /// connection, a known phone number.
        /// </summary>
        private static TU CreateUpdater<TU, TI>(TU updater) where TU : UpdaterBase<TI> where TI : UpdateInfo
        {
            var simHelper = new Fake<ISimHelper>().On("get_CurrentInfo", a => new SimGeneralInfo()).Object;
            var sim = new Fake<ISimService>().On("get_MsisdnService", a => new Fake<IMsisdnService>().On("get_CurrentNumber", b => "0612345678").Object).On("get_SimHelper", a => simHelper)
                .On("get_SimRepositoriesService", a => new Fake<ISimRepositoriesService>().Object).Object;
            updater.Services = new DashboardServices
                                   {
                                       DongleService = new Fake<IDongleService>().On("get_SimService", a => sim).Object,
                                       MainConnectionService = new Fake<IMainConnectionService>().Object,
                                       ReportsService = new Fake<IReportsService>().Object
                                   };
            updater.TaskManager = new TaskManager(null);
            updater.SetSimHelper(simHelper);
            return updater;
        }

        // --- RAS entry editor -------------------------------------------------------------

        [Fact]
        public void OperatorsDialUpEntryIsSavedWithItsCredentialsAndReadBack()
        {
            var host = new MinimalServiceHost();
            host.Start();
            IRasConfiguration configuration = host.Select(new OperatorSelectionKey { Code = "GARRITRO" }).RasConfiguration;
            // The RAS helper comes from the client helpers factory set in the constructor. It
            // works on the machine's real dial-up entries.
            IRasHelper helper = Factory.Instance.Helpers.CreateRasHelper();

            // As the editor loads it: no entry yet, so the operator's name and number.
            Assert.Null(helper.GetConnectionProperties(configuration.MobileConnectivityName));
            var entry = new RasProperties { Name = configuration.MobileConnectivityName, PhoneNumber = configuration.DialNumber, PortName = "HUAWEI Mobile Connect - 3G Modem", IsPap = false, IsMsChapV2 = false };
            // The entry is saved with neither PAP nor MS-CHAPv2 set. When read back below, it
            // reports CHAP as its only protocol.
            Assert.True(helper.SetConnectionProperties(entry));
            entry.DialProperties = new DialProperties { UserName = "websfr", Password = "secret" };
            // The credentials are stored in a separate call after the entry exists. They are read
            // back through DialProperties.
            Assert.True(helper.SetRasCredentials(entry));

            // The entry is looked up by its literal name, which must equal GARRITRO's
            // MobileConnectivityName.
            RasProperties saved = helper.GetConnectionProperties("GARRITRO 3G+");
            Assert.Equal("*99***1#", saved.PhoneNumber);
            Assert.Equal("HUAWEI Mobile Connect - 3G Modem", saved.PortName);
            Assert.True(saved.IsChap);
            Assert.False(saved.IsPap || saved.IsMsChapV2);
            Assert.Equal("websfr", saved.DialProperties.UserName);
        }

        // --- Bearer publisher -----------------------------------------------------------

        [Fact]
        public void BearerIsPublishedWhenTheMainConnectionChanges()
        {
            // The shared Application keeps its state between tests. Roaming is set back to false
            // at the end for that reason.
            Application app = Application.Get();
            app.MainType = MainConnectionType.Wifi;
            app.Main.Raise("MainConnectionChanged", this, EventArgs.Empty);
            // Each raise makes the loaded plug-ins write the Bearer value again. The test expects
            // 1 for Wifi, 4 for a roaming mobile connection, and 0 for none.
            Assert.Equal(1, ReadBearer());

            app.MainType = MainConnectionType.Mobile;
            app.Dongle.NetworkInformation.IsRoaming = true;
            app.Main.Raise("MainConnectionChanged", this, EventArgs.Empty);
            Assert.Equal(4, ReadBearer());

            app.MainType = MainConnectionType.None;
            app.Dongle.NetworkInformation.IsRoaming = false;
            app.Main.Raise("MainConnectionChanged", this, EventArgs.Empty);
            Assert.Equal(0, ReadBearer());
        }

        /// <summary>
        /// Returns null when the key is missing, otherwise the stored value boxed as an object.
        /// </summary>
        private static object ReadBearer()
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\DORLATO\Dashboard"))
            {
                return key == null ? null : key.GetValue("Bearer");
            }
        }

        // --- MSISDN retrieval ----------------------------------------------------------

        [Fact]
        public void PhoneNumberIsAskedToTheOperatorAndStored()
        {
            Application app = Application.Get();
            using (var server = new OperatorWebServer())
            {
                // The server answers a number only for the listed service id and for requests from
                // the loopback address 127.0.0.1.
                server.ServiceIds.Add("dashboard");
                server.Lines["127.0.0.1"] = "0612345678";
                // Retrieval finishes after Connect returns. The event is set from the
                // PhoneNumberReceived handler, and the test waits on it for up to 10 seconds.
                var received = new System.Threading.ManualResetEvent(false);
                EventHandler onReceived = (s, e) => received.Set();
                app.Msisdn.PhoneNumberReceived += onReceived;
                var configuration = (ApplicationSettingsBase)app.Host.Current.MsisdnRetrievalConfiguration;
                // The plug-in's own settings class is found in its assembly by type name.
                ApplicationSettingsBase settings = app.Settings("MobileMsisdnRetrievalPlugin", "ClientSettings");
                try
                {
                    app.Repository = new SimRepository();
                    configuration["MobileWebServiceUrl"] = server.BaseAddress + "xmlrpc";
                    // A zero wait lets retrieval start as soon as the connection is reported.
                    settings["FirstRetrieveMsisdnWait"] = TimeSpan.Zero;

                    // Connect raises ConnectionStateChanged on the dongle fake, and the plug-in
                    // reacts to that event.
                    app.Connect();
                    Assert.True(received.WaitOne(10000));
                    Assert.Equal("0612345678", app.Msisdn.CurrentNumber);
                    // The test expects the number to be stored with retrieval priority 500.
                    Assert.Equal(500, app.Msisdn.CurrentRetrievalPriority);
                }
                finally
                {
                    // Disconnecting, unsubscribing and reloading both settings returns the shared
                    // Application to its prior state for later tests.
                    app.Disconnect();
                    app.Msisdn.PhoneNumberReceived -= onReceived;
                    configuration.Reload();
                    settings.Reload();
                }
            }
        }

        // --- Building blocks ------------------------------------------------------------------

        /// <summary>
        /// The plug-ins of out/app/Plugins/ loaded once for the process (the loader takes each
        /// assembly once), with the GARRITRO operator selected and the services LibraryFactory
        /// hands them; the state the tests change stands in the fields.
        /// </summary>
        internal sealed class Application
        {
            /// <summary>
            /// Created on the first Get and kept for the rest of the process.
            /// </summary>
            private static Application instance;

            /// <summary>
            /// The fake handlers read these public fields at call time. Changing a field changes
            /// the next answer without rewiring anything.
            /// </summary>
            public MainConnectionType MainType = MainConnectionType.None;
            public ConnectionState Connection = ConnectionState.Unconnected;
            public readonly CompositeDevice Dongle = new CompositeDevice();
            public SimRepository Repository;
            public readonly Fake<IMainConnectionService> Main = new Fake<IMainConnectionService>();
            public readonly Fake<IDongleService> DongleService = new Fake<IDongleService>();
            public readonly MsisdnService Msisdn = new MsisdnService();
            public readonly MinimalServiceHost Host = new MinimalServiceHost();
            public readonly PluginService Plugins;

            /// <summary>
            /// The host is started and GARRITRO selected before the fakes are wired. The plug-in
            /// service is initialized and started last, so it sees every service from the start.
            /// </summary>
            private Application()
            {
                PluginsHost.Prepare();
                Host.Start();
                Host.Select(new OperatorSelectionKey { Code = "GARRITRO" });
                Main.On("get_MainConnectionType", a => MainType);
                Msisdn.SetSimRepositoriesService(new Fake<ISimRepositoriesService>().On("get_Current", a => Repository).Object);
                Msisdn.SetOperatorConfigurationService(Host);
                var sim = new Fake<ISimService>().On("get_MsisdnService", a => Msisdn).Object;
                // The calls are chained: each On returns the same fake.
                DongleService.On("GetConnectionState", a => Connection).On("get_CurrentDongle", a => Dongle).On("get_SimService", a => sim);
                var services = new DashboardServices
                                   {
                                       TaskManager = new TaskManager(null),
                                       OperatorConfigurationService = Host,
                                       MainConnectionService = Main.Object,
                                       DongleService = DongleService.Object
                                   };
                var helper = new PluginHelper();
                helper.SetServices(services);
                // The plug-in service shares its TaskManager and DongleService with the services
                // given to the helper.
                Plugins = new PluginService { TaskManager = services.TaskManager, PluginHelper = helper, DongleService = services.DongleService };
                Plugins.SetOperatorConfigurationService(Host);
                Plugins.Initialize();
                Plugins.Start();
            }

            public static Application Get()
            {
                // Builds the instance on the first call and returns that same instance on every
                // later call.
                return instance ?? (instance = new Application());
            }

            public void Connect()
            {
                Connection = ConnectionState.Connected;
                // The event carries the new state, which the fake's GetConnectionState also
                // returns from now on.
                DongleService.Raise("ConnectionStateChanged", this, new DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<ConnectionState>(Connection));
            }

            public void Disconnect()
            {
                Connection = ConnectionState.Unconnected;
                DongleService.Raise("ConnectionStateChanged", this, new DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<ConnectionState>(Connection));
            }

            public T Plugin<T>(string typeName)
            {
                return OperatorServicesTests.Plugin<T>(Plugins, typeName);
            }

            /// <summary>
            /// The settings class (&lt;name&gt;.Default) of a loaded plug-in's assembly.
            /// </summary>
            public ApplicationSettingsBase Settings(string plugin, string name)
            {
                // Single throws unless exactly one type of that name in the plug-in's assembly
                // derives from ApplicationSettingsBase.
                Type type = Plugin<IPlugin>(plugin).GetType().Assembly.GetTypes().Single(t => t.Name == name && typeof(ApplicationSettingsBase).IsAssignableFrom(t));
                // Reads the static Default property, the instance the plug-in itself uses.
                return (ApplicationSettingsBase)type.GetProperty("Default").GetValue(null, null);
            }
        }

        private static T Plugin<T>(PluginService plugins, string typeName)
        {
            // Matches on the simple type name only. Single throws if no loaded plug-in, or more
            // than one, has that name.
            return plugins.GetLoadedPlugins().OfType<T>().Single(p => p.GetType().Name == typeName);
        }

        /// <summary>
        /// out/app/ of the build: the operators and plug-ins are loaded from there.
        /// </summary>
        private static string FindAppFolder()
        {
            // Walks up from the test's base directory until it finds a folder that contains
            // Dashboard.sln.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (folder != null && !File.Exists(Path.Combine(folder, "Dashboard.sln")))
            {
                // The trailing separator is trimmed first. Otherwise "C:\a\b\" would give "C:\a\b"
                // again instead of its parent "C:\a".
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }

            return Path.Combine(folder, "out", "app");
        }

        /// <summary>
        /// Stand-in for an interface: a call runs the handler given for its method name, or gives
        /// the default value of its type; handlers added to events are kept to be raised.
        /// </summary>
        internal sealed class Fake<T> : RealProxy
        {
            /// <summary>
            /// Handlers are found by method name alone, so overloads share one handler. Property
            /// getters are registered as "get_" plus the property name.
            /// </summary>
            private readonly Dictionary<string, Func<object[], object>> _calls = new Dictionary<string, Func<object[], object>>();
            /// <summary>
            /// Keyed by event name, without the add_ or remove_ prefix that the accessors carry.
            /// </summary>
            public readonly Dictionary<string, Delegate> Events = new Dictionary<string, Delegate>();

            public Fake() : base(typeof(T)) { }

            /// <summary>
            /// Each read returns a transparent proxy over this same Fake, so every copy shares its
            /// handlers and events.
            /// </summary>
            public T Object { get { return (T)GetTransparentProxy(); } }

            /// <summary>
            /// A second registration for the same name replaces the first. It returns this so that
            /// calls can be chained.
            /// </summary>
            public Fake<T> On(string method, Func<object[], object> handler) { _calls[method] = handler; return this; }

            /// <summary>
            /// Does nothing when the event has no subscribers. DynamicInvoke passes exactly two
            /// arguments, so the stored delegate must take (sender, e).
            /// </summary>
            public void Raise(string name, object sender, EventArgs e)
            {
                Delegate handler;
                if (Events.TryGetValue(name, out handler))
                {
                    handler.DynamicInvoke(sender, e);
                }
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var method = (MethodInfo)call.MethodBase;
                Func<object[], object> handler;
                object result = null;
                // Subscribing combines the new delegate with any existing one. Delegate.Combine
                // with a null first argument returns the second, so the first subscriber is stored
                // as is.
                if (method.Name.StartsWith("add_", StringComparison.Ordinal))
                {
                    Delegate existing;
                    Events.TryGetValue(method.Name.Substring(4), out existing);
                    Events[method.Name.Substring(4)] = Delegate.Combine(existing, (Delegate)call.Args[0]);
                }
                else if (method.Name.StartsWith("remove_", StringComparison.Ordinal))
                {
                    // Unsubscribing removes the delegate from the stored combination, only if
                    // something was stored under that name.
                    Delegate existing;
                    if (Events.TryGetValue(method.Name.Substring(7), out existing))
                    {
                        Events[method.Name.Substring(7)] = Delegate.Remove(existing, (Delegate)call.Args[0]);
                    }
                }
                else if (_calls.TryGetValue(method.Name, out handler))
                {
                    result = handler(call.Args);
                }
                else if (method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                {
                    result = Activator.CreateInstance(method.ReturnType);
                }

                // The result goes back with no out arguments, in the caller's call context.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }

    internal static class OperatorTestExtensions
    {

        /// <summary>
        /// The cast means this works only for configurations that are OperatorPlugin instances. It
        /// returns the Pattern text of each IMSI metric, for example "^20810".
        /// </summary>
        public static IEnumerable<string> ImsiMetricsOf(this IOperatorConfiguration configuration)
        {
            return ((DORLATO.Dashboard.Core.Library.OperatorPlugin)configuration).ImsiMetrics.Select(m => m.Pattern);
        }
    }
}
