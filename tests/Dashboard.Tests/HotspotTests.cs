using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DORLATO.Dashboard.Client.ViewModel;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.SimEap.AuthLibrary;
using Xunit;
using AuthenticationMode = DORLATO.DashBoard.Core.BusinessEntities.AuthenticationMode;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using ProfileType = DORLATO.DashBoard.Core.BusinessEntities.ProfileType;
using WifiConnection = DORLATO.DashBoard.Core.BusinessEntities.WifiConnection;

namespace Dashboard.Tests
{
    /// <summary>
    /// Hotspot login and log-off and EAP-SIM from the client's start: the SIM of the modem
    /// stand-in (stubs/atmodem, IMSI 20801…, which no operator configuration but the default DORLATO
    /// one takes), an open network of that operator's Wi-Fi configuration plug-in offered by the Wi-Fi
    /// stand-in (stubs/wlanapi), the WISPr plug-ins against the portal stand-in (stubs/wispr) with the
    /// credentials the hotspot sign-in stand-in (stubs/hotspotproxy) reads from the SIM, and the
    /// EAP-SIM server stand-in (stubs/eapsim) holding the SIM's Ki.
    /// </summary>
    public class HotspotTests
    {
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        private const string Ki = "00112233445566778899AABBCCDDEEFF";
        private const string Imsi = "208011234567890";
        // The ICCID that stubs/atmodem gives its SIM.
        private const string Iccid = "8933011234567890123";

        /// <summary>
        /// In a process of its own (ClientStart.InProcess). EAP-SIM first, accepted, then refused
        /// for another secret; with the EAP server refusing, the default authenticator's credentials
        /// then log in at the portal of each WISPr client's network, refused for a wrong password
        /// first; the login outlasts the next Wi-Fi refresh, also one that falls during it, and the
        /// Wi-Fi screen's disconnect logs off at the portal.
        /// </summary>
        [Fact]
        public void OperatorHotspotsLogInByEapSimAndThroughEachWisprClient()
        {
            ClientStart.InProcess(typeof(HotspotTests), "LogsInAndOff");
        }

        private static void LogsInAndOff()
        {
            var server = StandIn("eapsim/server.py", "shared", Ki, "0612345678@hotspot", "2030-01-01");
            var refusing = StandIn("wispr/portal.py", Imsi, "0000");
            var portal = StandIn("wispr/portal.py", Imsi, Iccid);
            string refusingProbe = "http://127.0.0.1:" + refusing.StandardOutput.ReadLine() + "/probe";
            string address = "http://127.0.0.1:" + portal.StandardOutput.ReadLine();
            var slowPortal = StandIn("wispr/portal.py", Imsi, Iccid, "3");
            string slow = "http://127.0.0.1:" + slowPortal.StandardOutput.ReadLine();
            var modem = StandIn("atmodem/atmodem.py", "--no-pin", "--imsi", Imsi, "--ki", Ki);
            // The admin service writes the route that takes the portal's pages through the Wi-Fi
            // adapter, before IxdeLin loads them.
            var admin = AdminService();
            try
            {
                // The administrator's settings of 048, in the client's configuration.
                var eap = DORLATO.SimEap.AuthLibrary.Properties.Settings.Default;
                eap["EapEnabled"] = true;
                eap["ServerHost"] = "127.0.0.1";
                eap["ServerPort"] = int.Parse(server.StandardOutput.ReadLine());
                eap["SharedSecret"] = "shared";
                IServices services = Start(modem);
                IWifiAuthenticatorService service = services.WifiAuthenticatorService;
                var errors = new List<Exception>();
                service.AuthenticationException += (s, e) => errors.Add(e.Element);

                WifiConnection connection = Join(services, "DORLATO WiFi");
                service.Authenticate(connection);
                Assert.Empty(errors);
                Assert.Equal(AuthenticationMode.EapSim, connection.AuthMode);
                Assert.Equal(ConnectionState.Authenticated, connection.AuthenticationState);

                // The server refuses the frames signed with another secret; its answer, signed
                // with its own, is refused in turn.
                eap["SharedSecret"] = "other";
                service.Authenticate(connection);
                Assert.Equal(EapErrorType.InvalidEapPacket, Assert.IsType<EapException>(Assert.Single(errors)).ErrorType);
                Assert.Equal(AuthenticationMode.None, connection.AuthMode);
                Assert.Equal(ConnectionState.NotAuthenticated, connection.AuthenticationState);

                // The log-off address the portal gives, known in advance: IxdeLin then has nothing
                // to save in the user.config that the test processes of this machine share.
                PluginSettings("IxdeLin")["WisprLogOff"] = address + "/logoff";
                // The operator's own network goes through RalroNex, the partner's through IxdeLin.
                foreach (var network in new[] { Tuple.Create("DORLATO WiFi", "RalroNex"), Tuple.Create("Neuf WiFi", "IxdeLin") })
                {
                    connection = Join(services, network.Item1);
                    Assert.Equal(network.Item2, connection.ConnectionInfo.Authenticator);
                    Assert.True(service.CanAuthenticate());

                    SetProbe(network.Item2, refusingProbe);
                    service.Authenticate(connection);
                    Assert.Equal(ConnectionState.NotAuthenticated, connection.AuthenticationState);
                    Assert.Equal(AuthenticationMode.None, connection.AuthMode);

                    SetProbe(network.Item2, address + "/probe");
                    service.Authenticate(connection);
                    Assert.Equal(ConnectionState.Authenticated, connection.AuthenticationState);
                    Assert.Equal(AuthenticationMode.Basic, connection.AuthMode);
                    Assert.True(PortalLetsThrough(address));

                    // The next refresh reads the connection again: it keeps its login, and the Wi-Fi
                    // screen's disconnect logs off at the portal.
                    services.WifiService.Refresh();
                    Assert.True(ClientStart.WaitFor(() => !ReferenceEquals(connection, services.WifiService.MainConnection)));
                    Assert.True(service.IsAuthenticated);
                    new WifiViewModel { WifiService = services.WifiService, WifiAuthService = service }.Disconnect(services.WifiService.MainConnection);
                    Assert.False(PortalLetsThrough(address));
                }

                // The program's own login on joining, at a portal that answers it late: a refresh
                // that falls during it hands its result on to the connection read again.
                SetProbe("RalroNex", slow + "/probe");
                Join(services, "DORLATO WiFi");
                Assert.True(ClientStart.WaitFor(() => services.WifiService.MainConnection.AuthenticationState == ConnectionState.Authenticating));
                connection = services.WifiService.MainConnection;
                services.WifiService.Refresh();
                Assert.True(ClientStart.WaitFor(() => !ReferenceEquals(connection, services.WifiService.MainConnection)));
                Assert.Equal(ConnectionState.Authenticating, services.WifiService.MainConnection.AuthenticationState);
                Assert.True(ClientStart.WaitFor(() => service.IsAuthenticated));
                new WifiViewModel { WifiService = services.WifiService, WifiAuthService = service }.Disconnect(services.WifiService.MainConnection);
                Assert.False(PortalLetsThrough(slow));
                Leave(services);
                services.Stop();
            }
            finally
            {
                Stop(server, refusing, portal, slowPortal, modem, admin);
            }
        }

        /// <summary>
        /// The client's start with the operator's networks offered by the Wi-Fi stand-in, then the
        /// modem arriving as the simulated device of the settings, as the devices list hands it to the
        /// dongle service; returns once its SIM is ready and the default operator is current. The
        /// connection switcher's mode is the settings' before the device arrives.
        /// </summary>
        internal static IServices Start(Process modem, SwitcherMode switcherMode = SwitcherMode.SemiAutomatic)
        {
            Environment.SetEnvironmentVariable("WLANAPI_NETWORKS", "DORLATO WiFi,open,none,,80;Neuf WiFi,open,none,,70");
            // An interface of this machine stands for the wireless one, for its adapter.
            Environment.SetEnvironmentVariable("WLANAPI_INTERFACE", System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                .First(n => n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback && n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up && n.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4)).Name);
            PluginsHost.Prepare();
            IServices services = ClientStart.Start();
            // The plug-in service loads the plug-ins in the background: the device is plugged in
            // once the generic modem's plug-in is there.
            Assert.True(ClientStart.WaitFor(() => DeviceStartTests.HasPlugin(services, "GenericATSimHelperPlugin")), "the generic modem's plug-in is not loaded");
            var ready = new ManualResetEvent(false);
            services.DongleService.SimService.SimReady += (s, e) => ready.Set();
            // The support tab's simulated device on the modem stand-in's port.
            var settings = DORLATO.Dashboard.Client.Root.SettingsHelper.Settings;
            settings.ConnectionSwitcherMode = switcherMode;
            settings.ModemFriendlyName = "Simulated modem";
            settings.InteractivePort = modem.StandardOutput.ReadLine();
            settings.IsSimulatedDevice = true;
            Assert.True(ready.WaitOne(TimeSpan.FromSeconds(30)), "SimReady");
            Assert.True(ClientStart.WaitFor(() => services.OperatorConfigurationService.Current != null && services.OperatorConfigurationService.Current.Code == "3123"));
            return services;
        }

        /// <summary>Leaves the Wi-Fi stand-in as it was found (disconnected, without profiles), and the modem unplugged.</summary>
        internal static void Leave(IServices services)
        {
            IWifiService wifi = services.WifiService;
            foreach (WifiProfile profile in wifi.Profiles.Items.ToList())
            {
                wifi.Disconnect(profile);
                wifi.DeleteProfile(profile);
            }
            Assert.True(ClientStart.WaitFor(() => wifi.ConnectedNetworks.Count == 0));
            services.DongleService.SetDongle(null, true);
        }

        /// <summary>Connects the open network as the Wi-Fi screen does (a profile, then the connection).</summary>
        internal static WifiConnection Join(IServices services, string ssid)
        {
            IWifiService wifi = services.WifiService;
            wifi.ScanNetworks();
            Assert.True(ClientStart.WaitFor(() => wifi.AvailableNetworks.Items.Any(n => n.Ssid == ssid)));
            var network = wifi.AvailableNetworks.Items.Single(n => n.Ssid == ssid);
            var profile = new WifiProfile { Ssid = ssid, InterfaceGuid = network.InterfaceGuid };
            Assert.True(wifi.CreateProfile(profile, null));
            Assert.True(ClientStart.WaitFor(() => wifi.Profiles.Items.Any(p => p.Ssid == ssid)));
            Assert.Equal(ActionStatus.Success, wifi.Connect(wifi.Profiles.Items.Single(p => p.Ssid == ssid)));
            Assert.True(ClientStart.WaitFor(() => wifi.MainConnection != null && wifi.MainConnection.Ssid == ssid && wifi.MainConnection.ConnectionInfo != null));
            Assert.Equal(ProfileType.Corporate, wifi.MainConnection.ProfileType);
            return wifi.MainConnection;
        }

        /// <summary>Points the WISPr plug-in's test page at a portal.</summary>
        private static void SetProbe(string plugin, string probe)
        {
            var urls = (System.Collections.Specialized.StringCollection)PluginSettings(plugin)["WisprTestUrls"];
            urls.Clear();
            urls.Add(probe);
        }

        /// <summary>The settings of a plug-in as the loader loaded it (its own copy of the assembly).</summary>
        private static System.Configuration.SettingsBase PluginSettings(string plugin)
        {
            var assembly = AppDomain.CurrentDomain.GetAssemblies().Last(a => a.GetName().Name == "DORLATO.Dashboard.Plugins." + plugin);
            var type = assembly.GetType("DORLATO.Dashboard.Plugins." + plugin + ".Properties.ClientSettings", true);
            return (System.Configuration.SettingsBase)type.GetProperty("Default", BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }

        private static bool PortalLetsThrough(string address)
        {
            using (var client = new System.Net.WebClient())
                return !client.DownloadString(address + "/probe").Contains("WISPAccessGatewayParam");
        }

        /// <summary>Starts a stand-in of stubs/ (a Python program), which prints where it listens first.</summary>
        internal static Process StandIn(string program, params string[] arguments)
        {
            return Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Root, "stubs", program) + "\" " + string.Join(" ", arguments))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
        }

        /// <summary>The admin service's stand-in on a free port, sharing the route table with the client.</summary>
        internal static Process AdminService()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dashboard-hotspot-" + Guid.NewGuid().ToString("N"))).FullName;
            Environment.SetEnvironmentVariable("IPHLPAPI_ROUTE_TABLE", Path.Combine(folder, "routes"));
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServiceHandler.exe");
            var admin = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --serve http://127.0.0.1:{1}/ \"{2}\" --attached", program, port, Path.Combine(folder, "state.xml")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true
            });
            Assert.Equal("listening", admin.StandardOutput.ReadLine());
            DORLATO.Dashboard.Service.Helper.Properties.Settings.Default["AdminServiceLimitedAddress"] = string.Format("http://127.0.0.1:{0}/AdminServiceWcfLimited", port);
            return admin;
        }

        internal static void Stop(params Process[] processes)
        {
            foreach (var process in processes)
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}
