using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Xml.Linq;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.SimEap.AuthLibrary;
using Xunit;
using AuthenticationMode = DORLATO.DashBoard.Core.BusinessEntities.AuthenticationMode;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using Factory = DORLATO.DashBoard.Core.Factory;
using WifiConnection = DORLATO.DashBoard.Core.BusinessEntities.WifiConnection;

namespace Dashboard.Tests
{
    /// <summary>
    /// Hotspot login and log-off (D17) through WifiAuthenticationService, the SIM authenticators of
    /// 048 and the WISPr client plug-ins loaded from out/app/Plugins/, against the captive-portal
    /// stand-in (stubs/wispr) on 127.0.0.1; the credentials come from a plug-in of the default
    /// authenticator (IDashBoardProxy), as no plug-in of the tree gives them yet.
    /// </summary>
    public class HotspotTests : IDisposable
    {
        internal static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        static readonly Dictionary<Tuple<System.Configuration.SettingsBase, string>, object> SavedSettings = new Dictionary<Tuple<System.Configuration.SettingsBase, string>, object>();
        readonly string directory = Path.Combine(Path.GetTempPath(), "dashboard-hotspot-" + Guid.NewGuid().ToString("N"));
        readonly Process portal;
        readonly string probe;
        internal readonly IServices Services;
        internal readonly CredentialsPlugin Credentials = new CredentialsPlugin();
        internal readonly List<string> Navigated = new List<string>();

        public HotspotTests()
        {
            Factory.Instance.LocalUserConfigurationPath = directory;
            Factory.Instance.AllUsersConfigurationPath = directory;
            Factory.Instance.Lists = new DORLATO.Dashboard.Core.ListsFactory();
            Factory.Instance.SpecificHelpers = new DORLATO.Dashboard.Helpers.Specific.SpecificHelpersFactory();
            // The helpers that the client's start creates.
            Factory.Instance.Helpers = new DORLATO.Dashboard.Client.Helpers.HelpersFactory();
            Factory.Instance.Authenticator = new AuthenticatorFactory();
            Factory.Instance.Library = PluginsHost.Library.Value;
            Services = PluginsHost.Library.Value.Services;

            portal = StandIn("wispr/portal.py", "user", "secret");
            string address = "http://127.0.0.1:" + portal.StandardOutput.ReadLine();
            probe = address + "/probe";
            // The log-off address the portal gives, known in advance: the client then has nothing
            // to save in the user.config that the test processes of this machine share.
            Set(PluginSettings("IxdeLin"), "WisprLogOff", address + "/logoff");
            foreach (string plugin in new[] { "IxdeLin", "RalroNex" })
            {
                var settings = PluginSettings(plugin);
                var urls = (System.Collections.Specialized.StringCollection)settings["WisprTestUrls"];
                urls.Clear();
                urls.Add(probe);
            }
        }

        public void Dispose()
        {
            portal.Kill();
            portal.WaitForExit();
            foreach (var saved in SavedSettings)
                saved.Key.Item1[saved.Key.Item2] = saved.Value;
            SavedSettings.Clear();
            ExternalAssembliesSettings.Default.Reload();
            if (Directory.Exists(directory))
                Directory.Delete(directory, true);
        }

        /// <summary>Starts a stand-in of stubs/ (a Python program), which prints where it listens first.</summary>
        static Process StandIn(string program, params string[] arguments)
        {
            return Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Root, "stubs", program) + "\" " + string.Join(" ", arguments))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
        }

        internal static void Set(System.Configuration.SettingsBase settings, string name, object value)
        {
            var key = Tuple.Create(settings, name);
            if (!SavedSettings.ContainsKey(key))
                SavedSettings[key] = settings[name];
            settings[name] = value;
        }

        /// <summary>The settings of a plug-in as the loader loaded it (its own copy of the assembly).</summary>
        static System.Configuration.SettingsBase PluginSettings(string plugin)
        {
            var assembly = AppDomain.CurrentDomain.GetAssemblies().Last(a => a.GetName().Name == "DORLATO.Dashboard.Plugins." + plugin);
            var type = assembly.GetType("DORLATO.Dashboard.Plugins." + plugin + ".Properties.ClientSettings", true);
            return (System.Configuration.SettingsBase)type.GetProperty("Default", BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }

        bool PortalLetsThrough()
        {
            using (var client = new System.Net.WebClient())
                return !client.DownloadString(probe).Contains("WISPAccessGatewayParam");
        }

        /// <summary>The authentication service as the Library's factory wires it, on a Wi-Fi connection whose profile names the client.</summary>
        /// <remarks>Without a SIM service, a ready SIM whose commands the test does not look at.</remarks>
        internal WifiAuthenticationService CreateService(WifiConnection connection, SimService simService = null)
        {
            var sim = new Fake(typeof(ISimHelper))
                .On("get_CurrentInfo", a => new SimGeneralInfo { Imsi = "208011234567890" });
            var msisdn = new Fake(typeof(IMsisdnService)).On("get_CurrentNumber", a => "0612345678");
            var service = new WifiAuthenticationService();
            service.SetWifiService(new Fake(typeof(DORLATO.Dashboard.Core.Interfaces.IWifiService)).On("get_MainConnection", a => connection).As<DORLATO.Dashboard.Core.Interfaces.IWifiService>());
            if (simService != null)
            {
                // As the Library's factory wires it: the SIM service is also the commands proxy.
                simService.MsisdnService = msisdn.As<IMsisdnService>();
                service.SetSimService(simService);
                service.SetCommandsProxy(simService);
            }
            else
            {
                service.SetSimService(new Fake(typeof(ISimService))
                    .On("get_IsSimReady", a => true)
                    .On("get_SimHelper", a => sim.As<ISimHelper>())
                    .On("get_MsisdnService", a => msisdn.As<IMsisdnService>()).As<ISimService>());
                service.SetCommandsProxy(new Fake(typeof(ICommandsProxy)).On("RunLockedCommandsSet", a => ((Delegate)a[0]).DynamicInvoke()).As<ICommandsProxy>());
            }
            service.SetQosService(new Fake(typeof(IQosService)).On("MakeUrlUseWifi", a => { Navigated.Add(a[0].ToString()); return true; }).As<IQosService>());
            service.SetPluginsService(new Fake(typeof(IPluginsService))
                .On("DoForEachPlugin", a => { ((DORLATO.Dashboard.Core.Common.Procedure<IPlugin>)a[0])(Credentials); Services.PluginsHandler.DoForEachPlugin((DORLATO.Dashboard.Core.Common.Procedure<IPlugin>)a[0]); return null; })
                .As<IPluginsService>());
            service.Initialize();
            return service;
        }

        internal static WifiConnection Connection(string authenticator)
        {
            return new WifiConnection
            {
                AdapterInfo = new DORLATO.DashBoard.Core.BusinessEntities.Adapter { MacAddress = new byte[] { 0, 0x11, 0x22, 0x33, 0x44, 0x55 } },
                ConnectionInfo = new WifiConnectionInfo { Ssid = "Hotspot", Authenticator = authenticator }
            };
        }

        [Theory]
        [InlineData("IxdeLin")]
        [InlineData("RalroNex")]
        public void LogsInToThePortalAndLogsOff(string client)
        {
            var connection = Connection(client);
            var service = CreateService(connection);
            int ends = 0;
            service.AuthenticationEnd += (s, e) => ends++;

            Credentials.Password = "wrong";
            service.Authenticate(connection);
            Assert.Equal(ConnectionState.NotAuthenticated, connection.AuthenticationState);
            Assert.Equal(AuthenticationMode.None, connection.AuthMode);
            Assert.False(PortalLetsThrough());

            Credentials.Password = "secret";
            service.Authenticate(connection);
            Assert.Equal(ConnectionState.Authenticated, connection.AuthenticationState);
            Assert.Equal(AuthenticationMode.Basic, connection.AuthMode);
            Assert.True(PortalLetsThrough());
            Assert.Equal(2, ends);

            service.LogOff();
            Assert.Equal(ConnectionState.NotAuthenticated, connection.AuthenticationState);
            Assert.False(PortalLetsThrough());
            if (client == "IxdeLin")
                Assert.Contains(Navigated, url => url.EndsWith("/login", StringComparison.Ordinal));
        }

        /// <summary>
        /// EAP-SIM (D18): the SIM of the modem stand-in (stubs/atmodem) answers through AT+CSIM, the
        /// server stand-in (stubs/eapsim) holds the same Ki; the secret of 048's settings signs
        /// the frames both ways.
        /// </summary>
        [Fact]
        public void EapSimIsAcceptedWithTheSharedSecretAndRejectedWithAnother()
        {
            var modem = StandIn("atmodem/atmodem.py", "--no-pin", "--ki", "00112233445566778899AABBCCDDEEFF");
            var server = StandIn("eapsim/server.py", "shared", "00112233445566778899AABBCCDDEEFF", "0612345678@hotspot", "2030-01-01");
            SimService simService = null;
            try
            {
                string port = modem.StandardOutput.ReadLine();
                var device = new CompositeDevice { Id = 1, VendorId = "SIMULATED", IsVirtual = true };
                device.Devices.Add(new DeviceInfo { Id = "Simulated modem", Parent = 1, FriendlyName = "Simulated modem", RegValue = "Simulated modem", Type = DORLATO.DashBoard.Core.BusinessEntities.DeviceType.BetType1 });
                device.Devices.Add(new DeviceInfo { Id = port, Parent = 1, RegValue = port, Type = DORLATO.DashBoard.Core.BusinessEntities.DeviceType.BetType3 });
                device.Validate();
                simService = new SimService { SimHelper = new SimHelper() };
                simService.SetDongle(device, true);
                Assert.True(simService.IsSimReady);

                var eap = DORLATO.SimEap.AuthLibrary.Properties.Settings.Default;
                Set(eap, "EapEnabled", true);
                Set(eap, "ServerHost", "127.0.0.1");
                Set(eap, "ServerPort", int.Parse(server.StandardOutput.ReadLine()));
                Set(eap, "SharedSecret", "shared");
                var connection = Connection("IxdeLin");
                var service = CreateService(connection, simService);
                var errors = new List<Exception>();
                service.AuthenticationException += (s, e) => errors.Add(e.Element);

                service.Authenticate(connection);
                Assert.Empty(errors);
                Assert.Equal(AuthenticationMode.EapSim, connection.AuthMode);
                Assert.Equal(ConnectionState.Authenticated, connection.AuthenticationState);

                // The server refuses the frames signed with another secret; its answer, signed
                // with its own, is refused in turn.
                Set(eap, "SharedSecret", "other");
                service.Authenticate(connection);
                Assert.Equal(EapErrorType.InvalidEapPacket, Assert.IsType<EapException>(Assert.Single(errors)).ErrorType);
                Assert.Equal(AuthenticationMode.None, connection.AuthMode);
                Assert.Equal(ConnectionState.NotAuthenticated, connection.AuthenticationState);
            }
            finally
            {
                if (simService != null)
                    simService.SetDongle(null, true);
                foreach (var process in new[] { modem, server })
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
        }

        /// <summary>A plug-in that gives user name and password to the default authenticator after an empty command exchange.</summary>
        internal sealed class CredentialsPlugin : DORLATO.Dashboard.Core.Library.Plugin, IDashBoardProxy
        {
            public string Password;
            public override string FriendlyName { get { return "Credentials"; } }
            protected override bool IsEnabled { get { return true; } }
            public override void Initialize() { }
            protected override void OnPluginStarted() { }
            protected override void OnPluginSuspended() { }
            protected override void OnPluginStopped() { }
            public void Initialize(string macAddress, string phoneNumber) { }
            public void StartCommands() { }
            public bool MoveNextCommand() { return false; }
            public string GetCommand() { return null; }
            public void SetResponse(string response) { }
            public void Stop() { }
            public bool LogOff() { return false; }
            public bool CanAccessInternet() { return false; }

            public void GetCredentials(out AuthenticationMode mode, out string user, out string password)
            {
                mode = Password == null ? AuthenticationMode.None : AuthenticationMode.Basic;
                user = "user";
                password = Password;
            }
        }

        /// <summary>Stand-in for an interface: a call runs the handler given for its name, or gives the default value.</summary>
        internal sealed class Fake : RealProxy
        {
            readonly Dictionary<string, Func<object[], object>> calls = new Dictionary<string, Func<object[], object>>();

            public Fake(Type type) : base(type) { }

            public Fake On(string name, Func<object[], object> handler) { calls[name] = handler; return this; }

            public T As<T>() { return (T)GetTransparentProxy(); }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var method = (MethodInfo)call.MethodBase;
                Func<object[], object> handler;
                object result = null;
                if (calls.TryGetValue(method.Name, out handler))
                    result = handler(call.Args);
                else if (method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                    result = Activator.CreateInstance(method.ReturnType);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
