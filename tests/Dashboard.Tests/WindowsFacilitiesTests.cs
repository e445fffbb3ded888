/*
 * Runs the dial-up, routing, admin-service, Windows-service and Wi-Fi jobs end to end against the
 * system facilities of stubs/, each test in a fresh instance whose constructor wires the shared
 * Factory.Instance with the client's helper factories and a temporary configuration directory.
 * Tests set up the facilities through environment variables, which Dispose clears along with the
 * directory and any admin-service child process. WaitFor polls the outcomes that arrive
 * asynchronously. The admin-service tests start ServiceHandler.exe under mono on a free loopback
 * port and point the process-wide admin client setting at it; the child inherits the route-table
 * variable, so both sides read and write the same table file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Service.Helper;
using DORLATO.DashBoard.Core.EventArguments;
using Xunit;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace Dashboard.Tests
{
    /// <summary>
    /// The jobs that end in a Windows facility, run against its stand-in in stubs/ (the native ones
    /// through the dllmap of DORLATO.Dashboard.Interop.dll.config).
    /// </summary>
    public class WindowsFacilitiesTests : IDisposable
    {
        /// <summary>
        /// Unique per instance through a Guid; the constructor only records the path, and the route
        /// tests create the directory when they need it.
        /// </summary>
        private readonly string _directory;
        /// <summary>
        /// Null unless StartAdminService ran in this test.
        /// </summary>
        private Process _adminService;

        /// <summary>
        /// Factory.Instance is static, so each test overwrites the factories every other test used;
        /// xUnit builds a new instance per test, so each test gets its own directory.
        /// </summary>
        public WindowsFacilitiesTests()
        {
            _directory = Path.Combine(Path.GetTempPath(), "dashboard-facilities-" + Guid.NewGuid().ToString("N"));
            Factory.Instance.LocalUserConfigurationPath = _directory;
            Factory.Instance.AllUsersConfigurationPath = _directory;
            Factory.Instance.Lists = new ListsFactory();
            Factory.Instance.SpecificHelpers = new DORLATO.Dashboard.Helpers.Specific.SpecificHelpersFactory();
            Factory.Instance.Library = new LibraryFactory();
            // The helpers and the admin helpers as the client's start creates them.
            var helpers = new HelpersFactory();
            helpers.ThreadsHelper = helpers.CreateThreadsHelper();
            Factory.Instance.Helpers = helpers;
            Factory.Instance.AdminHelpers = new ProxyAdminHelpersFactory();
            // Mono has no named pipes: the admin client is pointed at HTTP on this machine, where
            // the admin-service tests start the stand-in.
            DORLATO.Dashboard.Service.Helper.Properties.Settings.Default["AdminServiceLimitedAddress"] = "http://127.0.0.1:1/AdminServiceWcfLimited";
        }

        public void Dispose()
        {
            // Environment variables are process-wide, so a value left by one test would reach the
            // facilities of the next.
            Environment.SetEnvironmentVariable("RASAPI32_ACCOUNT", null);
            Environment.SetEnvironmentVariable("IPHLPAPI_ROUTE_TABLE", null);
            Environment.SetEnvironmentVariable("WLANAPI_NETWORKS", null);
            // The admin-service test kills the process itself, hence the HasExited check before
            // killing it again.
            if (_adminService != null && !_adminService.HasExited)
            {
                _adminService.Kill();
            }
            if (Directory.Exists(_directory))
            {
                // Recursive, so the routes file, the service's state file and copied files go with
                // it.
                Directory.Delete(_directory, true);
            }
        }

        /// <summary>
        /// Polls up to 500 times with 10 ms sleeps, about five seconds, and returns a last
        /// evaluation so a condition that turns true after the final sleep still counts; a
        /// condition true on its third call returns true after two sleeps.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 500 && !condition(); i++)
            {
                Thread.Sleep(10);
            }
            return condition();
        }

        // --- Dial-up over RAS: the operator's entry and number, the user's credentials.

        private static DongleService DongleWithModem(out CompositeDevice device)
        {
            // On registers a reply per member name; the get_ names answer property reads, so the
            // RAS configuration yields this connection name and dial number.
            var ras = new LibraryServicesTests.Fake<IRasConfiguration>()
                .On("get_MobileConnectivityName", a => "DORLATO 3G+")
                .On("get_DialNumber", a => "*99***1#");
            var configuration = new LibraryServicesTests.Fake<IOperatorConfiguration>().On("get_RasConfiguration", a => ras.Object);
            var sim = new LibraryServicesTests.Fake<ISimHelper>()
                .On("get_SimContext", a => new SimContext { AccessPointNameToUse = "websfr" });
            // The SIM is reported ready and its Connect succeeds, so the dial is not stopped
            // before RAS is reached.
            var simService = new LibraryServicesTests.Fake<ISimService>()
                .On("get_IsSimReady", a => true)
                .On("get_SimHelper", a => sim.Object)
                .On("Connect", a => true);
            var dongle = new DongleService { SimService = simService.Object };
            dongle.SetOperatorConfigurationService(new LibraryServicesTests.Fake<IOperatorConfigurationService>().On("get_Current", a => configuration.Object).Object);
            device = new CompositeDevice();
            // The modem's friendly name is what the dial later writes as the entry's port name.
            device.Devices.Add(new DeviceInfo { Type = DeviceType.Modem, FriendlyName = "HUAWEI Mobile Connect - 3G Modem" });
            dongle.SetDongle(device, true);
            return dongle;
        }

        private static void SetCredentials(DongleService dongle, string password)
        {
            // The name matches the RAS configuration's connection name, so these credentials
            // belong to the entry the dial uses and read back below.
            dongle.UpdateConnectionProperties(new RasProperties { Name = "DORLATO 3G+", DialProperties = new DialProperties { UserName = "websfr", Password = password } }, true);
        }

        [Fact]
        public void DialUpConnectsWithTheOperatorsEntryAndHangsUp()
        {
            // The account is given as user and password; the wrong-password test below fails
            // against the same value.
            Environment.SetEnvironmentVariable("RASAPI32_ACCOUNT", "websfr:websfr");
            CompositeDevice device;
            DongleService dongle = DongleWithModem(out device);
            SetCredentials(dongle, "websfr");

            // ConnectAsync reports Success before the link is up, so the connected state is
            // polled.
            Assert.Equal(ActionStatus.Success, dongle.ConnectAsync());
            Assert.True(WaitFor(() => dongle.GetConnectionState() == ConnectionState.Connected));
            // The entry as the dial wrote it, read back from the phone book.
            var helper = (IRasHelper)((ConnectionManagerBase)dongle.CurrentConnector).ConnectionHelper;
            RasProperties entry = helper.GetConnectionProperties("DORLATO 3G+");
            Assert.Equal("*99***1#", entry.PhoneNumber);
            Assert.Equal("HUAWEI Mobile Connect - 3G Modem", entry.PortName);
            Assert.Equal("websfr", entry.DialProperties.UserName);
            // The entry allows all three authentication protocols at once.
            Assert.True(entry.IsPap && entry.IsChap && entry.IsMsChapV2);
            Assert.Equal(236800u, dongle.CurrentConnector.GetStats().Speed);

            Assert.Equal(ActionStatus.Success, dongle.DisconnectSync());
            Assert.Equal(ConnectionState.Unconnected, dongle.GetConnectionState());
            // Same, not Equal: after the hang-up the connector hands back the shared Empty
            // instance.
            Assert.Same(ConnectionStats.Empty, dongle.CurrentConnector.GetStats());
        }

        [Fact]
        public void DialUpWithAWrongPasswordReportsTheNetworksRefusal()
        {
            Environment.SetEnvironmentVariable("RASAPI32_ACCOUNT", "websfr:websfr");
            CompositeDevice device;
            DongleService dongle = DongleWithModem(out device);
            SetCredentials(dongle, "wrong");
            var errors = new List<MobileConnectionException>();
            // ConnectSync returns only a status, so the error code is taken from the event.
            dongle.ConnectionErrorOccured += (s, e) => errors.Add(e.Element);

            Assert.Equal(ActionStatus.Failure, dongle.ConnectSync());
            Assert.Contains(errors, e => e.ErrorCode == 691);
            Assert.NotEqual(ConnectionState.Connected, dongle.GetConnectionState());

            // With the right password, the modem is free for the next dial.
            SetCredentials(dongle, "websfr");
            // A second dial on the same service succeeds, so the failed one left nothing holding
            // the modem.
            Assert.Equal(ActionStatus.Success, dongle.ConnectSync());
            Assert.Equal(ActionStatus.Success, dongle.DisconnectSync());
        }

        // --- Routes: the admin side writes the table, the client reads its best route.

        [Fact]
        public void RouteAddedIsFoundAndRouteDeletedIsGone()
        {
            // The table as the stand-in keeps it for the programs that share it: seeded from this
            // machine's routes.
            Environment.SetEnvironmentVariable("IPHLPAPI_ROUTE_TABLE", Path.Combine(Directory.CreateDirectory(_directory).FullName, "routes"));
            // The loopback interface carries both the route and the byte counters checked below.
            int loopback = NetworkInterface.LoopbackInterfaceIndex;
            IAdminRoutingHelper2 routes = Factory.Instance.AdminHelpers.CreateAdminRoutingHelper2();
            var route = new RouteInfo { Destination = IPAddress.Parse("10.123.45.0"), Mask = IPAddress.Parse("255.255.255.0"), PrefixLength = 24, NextHop = IPAddress.Parse("127.0.0.1"), InterfaceIndex = loopback, Metric = 1 };

            Assert.True(routes.CreateRoute(route));
            // Single also fails if the table holds the destination twice.
            RouteInfo found = routes.GetRoutes().Single(r => route.Destination.Equals(r.Destination));
            Assert.Equal(loopback, found.InterfaceIndex);
            Assert.Equal(IPAddress.Parse("127.0.0.1"), found.NextHop);
            // Raised to the interface's metric, as Windows would.
            Assert.True(found.Metric > 1);
            var client = (RoutingService)Factory.Instance.Helpers.CreateRoutingHelper();
            Assert.True(client.IsRouteViaAdapter(IPAddress.Parse("10.123.45.67"), new Adapter { Index = loopback }));

            // The interface's counters are the machine's: a datagram sent to itself is counted.
            long received = client.GetStats(new Adapter { Index = loopback }).TotalBytesReceived;
            using (var udp = new System.Net.Sockets.UdpClient())
            {
                udp.Send(new byte[512], 512, new IPEndPoint(IPAddress.Loopback, 9));
            }
            // At least, not exactly: other loopback traffic between the two reads also adds bytes.
            Assert.True(client.GetStats(new Adapter { Index = loopback }).TotalBytesReceived >= received + 512);

            Assert.True(routes.DeleteRoute(route));
            Assert.DoesNotContain(routes.GetRoutes(), r => route.Destination.Equals(r.Destination));
            // Once the route is gone, the client finds no route through the adapter for the same
            // host.
            Assert.False(client.IsRouteViaAdapter(IPAddress.Parse("10.123.45.67"), new Adapter { Index = loopback }));
            // Deleting it again finds nothing to delete.
            Assert.False(routes.DeleteRoute(route));
        }

        // --- The admin service: its stand-in on a free port of
        // 127.0.0.1, where the admin client's setting points; both share the route table.

        private string StateFile
        {
            // Inside the test's directory, so Dispose removes it with the rest.
            get { return Path.Combine(_directory, "adminservice-state.xml"); }
        }

        private void StartAdminService()
        {
            // Set before Process.Start, so the child inherits the variable and shares the route
            // table file with this process.
            Environment.SetEnvironmentVariable("IPHLPAPI_ROUTE_TABLE", Path.Combine(Directory.CreateDirectory(_directory).FullName, "routes"));
            // Port 0 lets the system choose a free port; the probe is stopped so the child can
            // bind that port.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServiceHandler.exe");
            _adminService = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --serve http://127.0.0.1:{1}/ \"{2}\" --attached", program, port, StateFile))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                // The stand-in ends with this test host, even when the host does not end cleanly.
                RedirectStandardInput = true
            });
            // Blocks on the child's first output line, so no client call is made before the
            // service listens.
            Assert.Equal("listening", _adminService.StandardOutput.ReadLine());
            // Replaces the constructor's address with the chosen port; the setting is
            // process-wide.
            DORLATO.Dashboard.Service.Helper.Properties.Settings.Default["AdminServiceLimitedAddress"] = string.Format("http://127.0.0.1:{0}/AdminServiceWcfLimited", port);
        }

        [Fact]
        public void AdminServiceWritesTheRoutesTheClientAsksForUntilItIsStopped()
        {
            StartAdminService();
            var admin = (AdminServiceWcfClient)Factory.Instance.AdminHelpers.CreateAdminProcessHelper();
            var client = (RoutingService)Factory.Instance.Helpers.CreateRoutingHelper();
            var loopback = new Adapter { Index = NetworkInterface.LoopbackInterfaceIndex, Gateway = (int)IPAddress.Loopback.Address };
            IPAddress host = IPAddress.Parse("10.98.76.54");

            // The client's route is written by the admin service into the shared table, which the
            // client then reads back.
            client.AddAdapterRoute(host, loopback);
            Assert.True(client.IsRouteViaAdapter(host, loopback));
            Assert.Contains(client.GetRoutes(), r => host.Equals(r.Destination) && IPAddress.Loopback.Equals(r.NextHop));
            client.RemoveAdapterRoute2(host, loopback);
            Assert.DoesNotContain(client.GetRoutes(), r => host.Equals(r.Destination));
            // A default route in the table is the interface's main route; its gateway is found for
            // an adapter id that an interface has, and no other.
            IPAddress gateway = IPAddress.Parse("10.98.76.1");
            Assert.True(Factory.Instance.AdminHelpers.CreateAdminRoutingHelper2().CreateRoute(new RouteInfo { Destination = IPAddress.Any, Mask = IPAddress.Any, NextHop = gateway, InterfaceIndex = loopback.Index, Metric = 1 }));
            var mainRoutes = (AdminServiceWcfClient)Factory.Instance.AdminHelpers.CreateAdminMainRoutesHelper();
            RouteInfo mainRoute;
            Assert.True(mainRoutes.TryGetMainRoutesV4(loopback.Index, out mainRoute));
            Assert.Equal(gateway, mainRoute.NextHop);
            // Only an IPv4 default route was added, so the IPv6 lookup finds none.
            Assert.False(mainRoutes.TryGetMainRoutesV6(loopback.Index, out mainRoute));
            IPAddress found;
            // A fresh Guid matches no interface's adapter id.
            Assert.False(((AdminServiceWcfClient)Factory.Instance.AdminHelpers.CreateAdminAdaptersHelper()).TryGetGateway(Guid.NewGuid(), out found));

            // A pending-install mark is kept by the service.
            admin.MarkFinishInstall(FinishInstallReason.Reboot);
            Assert.Equal(FinishInstallReason.Reboot, admin.IsFinishInstallPending(FinishInstallReason.All));
            // An elevated program (the updater) is started, and its exit code read back.
            int processId = admin.StartAdminProcess("/bin/sh", "-c \"exit 3\"");
            // The exit code has a value only once the child has ended, so it is polled.
            Assert.True(WaitFor(() => admin.GetProcessInfo(processId).ExitCode.HasValue));
            Assert.Equal(3, admin.GetProcessInfo(processId).ExitCode);
            // A downloaded plug-in is copied where the user may not write.
            string plugin = Path.Combine(_directory, "plugin.dll");
            File.WriteAllText(plugin, "plug-in");
            admin.CopyFileContent(plugin, plugin + ".copy");
            Assert.Equal("plug-in", File.ReadAllText(plugin + ".copy"));

            // Stopped, the service is reported down and the call gives its default.
            _adminService.Kill();
            // Waiting for the exit makes sure the next call finds nothing listening.
            _adminService.WaitForExit();
            int down = 0;
            CancelEventHandler handler = (s, e) => down++;
            // ServiceDown is static; the finally removes the handler even when an assert fails, so
            // it keeps counting for no other test.
            AdminServiceWcfClient.ServiceDown += handler;
            try
            {
                // With the service gone, the call returns false rather than throwing.
                Assert.False(admin.SetAdapterRoute(host, loopback));
                Assert.True(down > 0);
            }
            finally
            {
                AdminServiceWcfClient.ServiceDown -= handler;
            }
        }

        // --- Windows services: Mono's ServiceController reads nothing, so the helper sees
        // the service stopped and its dependencies unknown; the admin calls reach the service.

        [Fact]
        public void WindowsServiceStartGoesThroughTheAdminService()
        {
            StartAdminService();
            IWindowsServicesHelper helper = Factory.Instance.Helpers.CreateWindowsServicesHelper();
            Assert.False(helper.IsReady("Wlansvc"));
            // RunService yields a single step, and its status is Unknown.
            Assert.Equal(new[] { ServiceRunStepStatus.Unknown }, helper.RunService("Wlansvc").Select(step => step.Status).ToArray());

            IAdminProcessHelper admin = Factory.Instance.AdminHelpers.CreateAdminProcessHelper();
            Assert.True(admin.MakeServiceStartAutomatic("Wlansvc"));
            Assert.True(admin.RunService("Wlansvc"));
            // The state file is written by the service process, one element per admin call,
            // holding the service name.
            var state = System.Xml.Linq.XElement.Load(StateFile);
            Assert.Equal("Wlansvc", (string)state.Element("StartAutomatic"));
            Assert.Equal("Wlansvc", (string)state.Element("RunService"));
        }

        // --- Wi-Fi: the networks the stand-in offers, a profile written as XML and
        // read back, a connection made with its key, then undone.

        [Fact]
        public void WifiScansConnectsAndDisconnectsWithTheProfileItSaves()
        {
            // Entries are split by semicolons and fields by commas; the SSID comes first and the
            // signal quality last, as the asserts read 80 for DORLATO-WIFI; the second network is
            // open with an empty key.
            Environment.SetEnvironmentVariable("WLANAPI_NETWORKS", "DORLATO-WIFI,WPA2PSK,AES,secret-key,80;Hotspot,open,none,,55");
            var wifi = new WifiService { AutoRefresh = false };
            ((DORLATO.Dashboard.Core.Library.RefreshService)wifi).TaskManager = Factory.Instance.Helpers.CreateTaskManager();
            wifi.AvailableNetworks.SortComparer = new WifiPrioritySorter();
            wifi.Start();

            // The scan fills AvailableNetworks asynchronously, hence the poll that follows.
            wifi.ScanNetworks();
            // The list, which the service's refresh changes, is read under its lock.
            Func<DORLATO.DashBoard.Core.BusinessEntities.WifiInfo> find = () => wifi.AvailableNetworks.ExecuteLocked(DORLATO.Dashboard.Core.BusinessEntities.Collections.LockType.Read, () => wifi.AvailableNetworks.Items.SingleOrDefault(n => n.Ssid == "DORLATO-WIFI"));
            Assert.True(WaitFor(() => find() != null));
            DORLATO.DashBoard.Core.BusinessEntities.WifiInfo network = find();
            Assert.Equal(80, network.SignalQuality.Current);
            Assert.True(network.IsSecurityEnabled);

            var profile = new WifiProfile { Ssid = "DORLATO-WIFI", InterfaceGuid = network.InterfaceGuid, AuthAlgorithm = WifiAuthenticationAlgorithm.Wpa2Personal, CipherAlgorithm = WifiCipherAlgorithm.AES };
            Assert.True(wifi.CreateProfile(profile, "secret-key"));
            // The saved profile shows up in Profiles only after a refresh, so the count is polled.
            Assert.True(WaitFor(() => wifi.Profiles.Count == 1));
            WifiProfile saved = wifi.Profiles.ExecuteLocked(DORLATO.Dashboard.Core.BusinessEntities.Collections.LockType.Read, () => wifi.Profiles.Items.Single());
            // The saved profile is named after its SSID.
            Assert.Equal("DORLATO-WIFI", saved.ProfileName);
            Assert.Equal(WifiCipherAlgorithm.AES, saved.CipherAlgorithm);

            Assert.Equal(ActionStatus.Success, wifi.Connect(saved));
            Assert.True(WaitFor(() => wifi.MainConnection != null && wifi.MainConnection.Ssid == "DORLATO-WIFI"));
            wifi.Disconnect(saved);
            // Disconnect returns before the connection is dropped, so the empty connected list is
            // polled.
            Assert.True(WaitFor(() => wifi.ConnectedNetworks.Count == 0));

            Assert.True(wifi.DeleteProfile(saved));
            // Deleting also reaches Profiles asynchronously.
            Assert.True(WaitFor(() => wifi.Profiles.Count == 0));
            // A profile that is not there is not deleted.
            Assert.False(wifi.DeleteProfile(new WifiProfile { Ssid = "Nowhere", InterfaceGuid = network.InterfaceGuid }));
        }
    }
}
