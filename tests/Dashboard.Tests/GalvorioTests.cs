using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Library;
using Xunit;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;
using Factory = DORLATO.DashBoard.Core.Factory;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;

namespace Dashboard.Tests
{
    /// <summary>
    /// The router plug-in (022), taken from out/app/Plugins/ and reached through the Library's
    /// services for a router plugged in as a network card, against the stand-in router
    /// (stubs/webtrotter) that each test starts on port 80 of RouterHost.
    /// </summary>
    public sealed class GalvorioTests : IDisposable
    {
        private const string Pin = "1234";
        /// <summary>
        /// The router's own number: messages sent to it come back into the inbox.
        /// </summary>
        private const string OwnNumber = "+33600000001";
        /// <summary>
        /// Computed once per test host by walking up from the output directory to the one holding
        /// Dashboard.sln.
        /// </summary>
        private static readonly string RepositoryRoot = FindRepositoryRoot();
        // A loopback address of this test host's own, so that test runs at the same time on the
        // machine do not meet on the router's fixed port.
        private static readonly string RouterHost = "127.0.0." + (2 + Process.GetCurrentProcess().Id % 250);
        /// <summary>
        /// Assigned in Start, which the constructor calls, so it cannot be readonly; Dispose
        /// deletes it.
        /// </summary>
        private string _directory;
        private readonly Process _router;
        private readonly SimHelper _sim;
        private readonly CompositeDevice _device;

        /// <summary>
        /// The router must be up before Start, because Start's AcquirePort talks to it at
        /// RouterHost.
        /// </summary>
        public GalvorioTests()
        {
            _router = StartRouter();
            try
            {
                // Start passes the device back through out because a readonly field can only be
                // assigned in the constructor itself.
                _sim = Start(out _device);
            }
            catch
            {
                // If Start throws, the instance is never built and Dispose never runs, so the
                // router process is stopped here before rethrowing.
                _router.Kill();
                throw;
            }
        }

        private SimHelper Start(out CompositeDevice device)
        {
            // The application's plug-in service loads the plug-ins from out/app/Plugins/.
            using (new OperatorServicesTests())
            {
                // This must load the Galvorio plug-in assembly into the domain; LoadPlugins later
                // finds it with Single and throws if it is absent.
                OperatorServicesTests.Application.Get();
            }
            // A new directory per instance ("N" gives 32 hex digits with no dashes), so no
            // configuration written by one test is read by another.
            _directory = Path.Combine(Path.GetTempPath(), "dashboard-galvorio-" + Guid.NewGuid().ToString("N"));
            Factory.Instance.LocalUserConfigurationPath = _directory;
            Factory.Instance.AllUsersConfigurationPath = _directory;
            Factory.Instance.Lists = new ListsFactory();
            Factory.Instance.SpecificHelpers = new DORLATO.Dashboard.Helpers.Specific.SpecificHelpersFactory();
            // The helpers that the client's start creates.
            Factory.Instance.Helpers = new DORLATO.Dashboard.Client.Helpers.HelpersFactory();
            // The admin service keeps the router's gateway; no route leads to it here.
            Factory.Instance.AdminHelpers = new LibraryServicesTests.Fake<IAdminHelpersFactory>()
                .On("CreateAdminAdaptersHelper", a => new StoredGateway())
                .On("CreateAdminMainRoutesHelper", a => new LibraryServicesTests.Fake<IMainRoutesHelper>().Object).Object;

            // Set on the Factory before CreateServices, so the services are built from this
            // factory.
            var library = new LibraryFactory();
            Factory.Instance.Library = library;
            IServices services = library.CreateServices();
            services.GenericSettingsHelper = library.CreateMultiplePersistentsElementsHelper();
            services.GenericSettingsHelper.Folder = _directory;
            device = new CompositeDevice { VendorId = "12D1", ProductId = "1F01", DevicePath = "USB\\VID_12D1&PID_1F01\\WEBTROTTER" };
            device.Devices.Add(new DeviceInfo { Type = DeviceType.NetworkCard, Description = "WebTrotter" });
            // The adapter carries no address; StoredGateway answers RouterHost for any adapter id.
            device.NetworkAdapters.Add(new Adapter());
            var sim = new SimHelper { Selector = LoadPlugins() };
            sim.CompositeDevice = device;
            // If the port cannot be acquired, the constructor fails and the router is stopped.
            Assert.Equal(ActionStatus.Success, sim.AcquirePort(null));
            return sim;
        }

        /// <summary>
        /// The port is freed while the router still runs; WaitForExit comes before Dispose. The
        /// directory exists only if something was written to it.
        /// </summary>
        public void Dispose()
        {
            _sim.FreePort();
            _router.Kill();
            _router.WaitForExit();
            _router.Dispose();
            if (Directory.Exists(_directory))
            {
                Directory.Delete(_directory, true);
            }
        }

        // --- Jobs -----------------------------------------------------------------------------

        [Fact]
        public void NetworksAreListedAndOneIsChosen()
        {
            EnterPin();
            var operators = _sim.GetFlatOperators();
            Assert.Equal(new[] { 20801, 20810, 20820 }, operators.Select(o => o.Code));

            _sim.SetManualOperator(operators.Single(o => o.Code == 20810));
            Assert.Equal(RegistrationState.Registred, _sim.GetRegistrationState());
            Assert.Equal("Partner Network", _sim.ATCommandsHelper.NetworksHelper.GetNetworkName());
            Assert.Equal(31u, _sim.ATCommandsHelper.NetworksHelper.GetSignalQuality());
        }

        [Fact]
        public void MobileDataAutoConnectAndWifiAccessAreSwitched()
        {
            // This first connection's result is not checked; it is made before the error handler
            // is attached, so errors counts only the second attempt.
            DongleService dongles = StartDongle();
            IDongleConnectionService connection = dongles.CurrentConnector;
            dongles.ConnectSync();

            Assert.Equal(ActionStatus.Success, connection.ChangeMobileDataSwitch(false));
            Assert.False(connection.IsMobileDataSwitchActivated());
            // Without mobile data the router refuses to dial: a connection error.
            var errors = new List<MobileConnectionException>();
            dongles.ConnectionErrorOccured += (s, e) => errors.Add(e.Element);
            Assert.Equal(ActionStatus.Exception, dongles.ConnectSync());
            Assert.Single(errors);
            Assert.Equal(ActionStatus.Success, connection.ChangeMobileDataSwitch(true));
            Assert.True(connection.IsMobileDataSwitchActivated());

            // Auto-connect starts off, and each Switch call flips it.
            Assert.False(dongles.IsAutoConnect());
            dongles.SwitchAutoConnectMode();
            Assert.True(dongles.IsAutoConnect());

            Assert.True(_sim.IsWifiAccessActivated());
            dongles.SwitchWifiAccessActivationMode();
            Assert.False(_sim.IsWifiAccessActivated());
        }

        [Fact]
        public void TwoSmsSentAreListedAndOneIsDeleted()
        {
            EnterPin();
            _sim.ReadDeviceInfo();
            var repositories = new SimRepositoriesService { SimHelper = _sim };
            // Started before the store is built, since the store and the inbox below read
            // repositories.Current.
            repositories.Start();
            var helper = new SmsStoreHelper { SimHelper = _sim, TaskManager = new LibraryServicesTests.Fake<ITaskManager>().Object };
            var store = new SmsStoreService { SimRepositoriesService = repositories, SimHelper = _sim, SmsStoreHelper = helper, TaskManager = LibraryServicesTests.InlineTasks() };
            store.SetOperatorConfigurationService(new LibraryServicesTests.Fake<IOperatorConfigurationService>().Object);
            store.Initialize();
            // The helper starts only after the store is initialized.
            helper.Start();

            // Sent to the router's own number, so that they come back.
            store.SendSms(new Sms { User = new SmsNumber { Number = OwnNumber }, Center = _sim.GetCenterNumber(), Message = "first" });
            // SMS-SUBMIT to +33600000001 of "hello" in 7-bit.
            _sim.SendPduSms("0011000B913306000000F10000AA05E8329BFD06", 18);
            // Both messages came back to the router's own number and are counted in its read
            // storage.
            Assert.Equal(2, _sim.GetSmsStoragesInfo().Read.SmsCount);
            // Pulls the router's messages into the inbox now; OrderBy makes the check independent
            // of their arrival order.
            helper.RefreshImmediatly(false);
            var inbox = repositories.Current.SmsStore.Inbox;
            Assert.Equal(new[] { "first", "hello" }, inbox.SmsCollection.Select(m => m.Message).OrderBy(m => m));

            // Deleted twice: out of the inbox, then off the router.
            Sms first = inbox.SmsCollection.Single(m => m.Message == "first");
            // The router-side index is kept before deletion, to check afterwards that nothing
            // remains there.
            int index = first.Containers.Single().Index;
            store.DeleteSms(inbox, new[] { first });
            store.DeleteSms(repositories.Current.SmsStore.Deleted, new[] { first });
            Assert.Equal(new[] { "hello" }, _sim.ReadAllSms().Select(m => m.Sms.Message));
            // The router holds no message at that index any more.
            Assert.ThrowsAny<Exception>(() => _sim.DeleteSms(index));
            // Stopped before the bulk sends; the count below comes straight from the router
            // through ReadAllSms.
            helper.Stop();

            // More messages than one page of the router's list (50) are all read.
            for (int n = 0; n < 50; n++)
                _sim.SendPduSms("0011000B913306000000F10000AA05E8329BFD06", 18);
            // One message ("hello") was left, plus 50 sent, gives 51, one more than a page.
            Assert.Equal(51, _sim.ReadAllSms().Count);
        }

        [Fact]
        public void DeviceInformationComesFromTheRouter()
        {
            _sim.ReadDeviceInfo();
            Assert.Equal("89330000000000000001", _sim.CurrentInfo.Iccid);
            Assert.Equal("20801", _sim.CurrentInfo.OwnerOperator);
            Assert.Equal("WebTrotter", _sim.CurrentInfo.Model);
            Assert.Equal(80, _sim.GetBatteryInfo().Value.Level);
            Assert.False(_sim.SupportsPhonebook);
            // The router's own pages, which the captive-portal handling opens.
            Uri page = StartDongle().CurrentConnector.GetConfigurationUri();
            // The configuration page is built on RouterHost, the address StoredGateway gives.
            Assert.Equal("http://" + RouterHost + "/html/home.html", page.ToString());
            Assert.Contains("WebTrotter", new System.Net.WebClient().DownloadString(page));
        }

        // --- Rules ----------------------------------------------------------------------------

        [Fact]
        public void ExpiredTokenIsRenewed()
        {
            IDongleConnectionService connection = StartDongle().CurrentConnector;
            new System.Net.WebClient().DownloadString("http://" + RouterHost + "/stub/expire-token");

            Assert.Equal(ActionStatus.Success, connection.ChangeMobileDataSwitch(false));
            Assert.False(connection.IsMobileDataSwitchActivated());
        }

        // --- Helpers --------------------------------------------------------------------------

        private void EnterPin()
        {
            // Each call adds another handler; all of them give the same PIN.
            _sim.PasswordNeeded += (s, e) => e.Password = Pin;
            Assert.True(_sim.EnterPinIfNeeded().IsEntred);
        }

        /// <summary>
        /// The dongle service of the router, its SIM unlocked by the SIM service, and the
        /// connection properties that the operator's configuration gives.
        /// </summary>
        private DongleService StartDongle()
        {
            var simService = new SimService { SimHelper = _sim };
            simService.PasswordNeeded += (s, e) => e.Password = Pin;
            var dongles = new DongleService { SimService = simService };
            // IsSimReady is asserted right after, so the SIM is unlocked by the time SetDongle
            // returns.
            dongles.SetDongle(_device, true);
            Assert.True(simService.IsSimReady);
            // Connection properties are set only once the SIM is ready.
            dongles.UpdateConnectionProperties(new RasProperties { AccessPointName = "internet.test", IsPap = true, IsChap = true }, false);
            return dongles;
        }

        /// <summary>
        /// The SIM helpers that the plug-in's plug-ins offer. The plug-in service of the
        /// application loads the plug-in's assembly from out/app/Plugins/; Mono cannot list its
        /// types (its settings control needs WPF), so they are taken from it by name.
        /// </summary>
        private static ISelector<CompositeDevice, IATSimHelper> LoadPlugins()
        {
            // Single throws if the assembly is not loaded, or if it is loaded more than once.
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().Single(a => a.GetName().Name == "DORLATO.Dashboard.Plugins.Mobile.Galvorio");
            var selector = new PluginsSelector<CompositeDevice, IATSimHelper>();
            foreach (string name in new[] { "Wifi", "NetworkPort", "InteractivePort" })
            {
                // For example "Wifi" gives
                // DORLATO.Dashboard.Plugins.Mobile.Galvorio.Plugins.WebTrotterWifiATSimHelperPlugin;
                // Initialize runs before Extension is read.
                var plugin = (IPlugin)Activator.CreateInstance(assembly.GetType("DORLATO.Dashboard.Plugins.Mobile.Galvorio.Plugins.WebTrotter" + name + "ATSimHelperPlugin"));
                plugin.Initialize();
                selector.Add((IATSimHelper)plugin.Extension);
            }
            return selector;
        }

        private static Process StartRouter()
        {
            // The script path is quoted so that a path with spaces stays one argument; only
            // standard output is redirected, to read the ready line.
            var start = new ProcessStartInfo("python3", "\"" + Path.Combine(RepositoryRoot, "stubs", "webtrotter", "webtrotter.py") + "\" --host " + RouterHost)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            Process router = Process.Start(start);
            // Blocks until the stub prints its first line; anything but "ready" fails the test.
            Assert.Equal("ready", router.StandardOutput.ReadLine());
            return router;
        }

        /// <summary>
        /// If no ancestor holds Dashboard.sln, Parent becomes null and the loop throws.
        /// </summary>
        private static string FindRepositoryRoot()
        {
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(directory.FullName, "Dashboard.sln")))
            {
                directory = directory.Parent;
            }
            return directory.FullName;
        }

        /// <summary>
        /// The admin service's record of the router's address.
        /// </summary>
        private sealed class StoredGateway : IAdminAdaptersHelper
        {
            /// <summary>
            /// Blacklisting changes nothing here and always reports success.
            /// </summary>
            public ActionStatus BlacklistAdapter(Guid id) { return ActionStatus.Success; }

            public ActionStatus UnblacklistAdapter(Guid id) { return ActionStatus.Success; }

            /// <summary>
            /// Every adapter id gets RouterHost, and the lookup always succeeds.
            /// </summary>
            public bool TryGetGateway(Guid id, out IPAddress ip)
            {
                ip = IPAddress.Parse(RouterHost);
                return true;
            }
        }
    }
}
