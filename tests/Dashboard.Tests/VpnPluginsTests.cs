/*
 * Runs VPN plug-in assemblies from the build output through a VpnManager, each test in a fresh
 * temporary folder whose ProgramFiles subfolder replaces the ProgramFiles environment variable.
 * The constructor wires the factories and settings the plug-ins read, then builds the manager with
 * fake routing, device and adapter helpers and records every unsuccessful connection. Tests copy a
 * client program into place, load a plug-in with AddClient, create a profile with AddProfile,
 * select and connect it, then read the .args and .pid files left beside the program. Dispose kills
 * leftover processes and restores the environment, registry and settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.CoreUI;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.EventArguments;
using Microsoft.Win32;
using Xunit;
using Factory = DORLATO.DashBoard.Core.Factory;
using LibrarySettings = DORLATO.Dashboard.Settings.UserScope.LibrarySettings;

namespace Dashboard.Tests
{
    /// <summary>
    /// The VPN plug-ins from out/app/Plugins/ run through VpnManager against the stand-in client
    /// programs (stubs/vpnclients), installed under a %ProgramFiles% of the test's own.
    /// </summary>
    public class VpnPluginsTests : IDisposable
    {
        /// <summary>
        /// Registry paths under HKLM where the registry-based plug-ins find their install; Dispose
        /// removes both trees so no test sees another test's install.
        /// </summary>
        private const string CiscoKey = @"SOFTWARE\Cisco Systems\VPN Client";
        private const string JuniperKey = @"SOFTWARE\Juniper Networks";

        /// <summary>
        /// Four levels up from the test assembly's folder, then out/app/Plugins; GetFullPath
        /// resolves the '..' segments.
        /// </summary>
        private static readonly string PluginsDirectory = Path.GetFullPath(Path.Combine(
            Path.GetDirectoryName(typeof(VpnPluginsTests).Assembly.Location), "..", "..", "..", "..", "out", "app", "Plugins"));

        private readonly string _directory;
        /// <summary>
        /// Replaces %ProgramFiles% for the test's lifetime; Install copies client programs under
        /// it.
        /// </summary>
        private readonly string _programFiles;
        private readonly string _oldProgramFiles;
        private readonly VpnManager _vpn;
        private readonly PluginService _plugins;
        /// <summary>
        /// Filled by the ConnectionCallUnsuccessful handler; tests expect it empty after a clean
        /// run, or holding exactly one status after a refused connection.
        /// </summary>
        private readonly List<ActionStatus> _connectionFailures = new List<ActionStatus>();
        /// <summary>
        /// Answer the fake password window gives; null makes ShowModal return false, which the
        /// cancelled-password test relies on.
        /// </summary>
        private string _typedPassword = "secret";

        public VpnPluginsTests()
        {
            // A new GUID per instance: xUnit creates one instance per test, so each test gets its
            // own configuration folder, program folder and leftover files.
            _directory = Path.Combine(Path.GetTempPath(), "dashboard-vpn-" + Guid.NewGuid().ToString("N"));
            _programFiles = Directory.CreateDirectory(Path.Combine(_directory, "ProgramFiles")).FullName;
            // Saved before overriding so Dispose can put it back.
            _oldProgramFiles = Environment.GetEnvironmentVariable("ProgramFiles");
            Environment.SetEnvironmentVariable("ProgramFiles", _programFiles);
            // Cleared because the exit-code test sets it and does not reset it, so its value must
            // not reach the next test's client launches.
            Environment.SetEnvironmentVariable("VPNSTUB_EXIT", null);

            // The client's factories (Initializer.InitializeFactories) without what needs the
            // client's exe as entry assembly or WPF: the configuration folders are the test's, and
            // the client's HelpersFactory has no UI thread to call.
            Factory.Instance.LocalUserConfigurationPath = _directory;
            Factory.Instance.AllUsersConfigurationPath = _directory;
            Factory.Instance.Lists = new ListsFactory();
            Factory.Instance.SpecificHelpers = new DORLATO.Dashboard.Helpers.Specific.SpecificHelpersFactory();
            Factory.Instance.Library = new LibraryFactory();
            // Kept when already set, while the other factories are replaced on every construction.
            Factory.Instance.CoreUI = Factory.Instance.CoreUI ?? new CoreUIFactory();
            var helpers = new HelpersFactory();
            helpers.ThreadsHelper = helpers.CreateThreadsHelper();
            Factory.Instance.Helpers = helpers;
            // Mono has no WPF: the password window the Juniper client asks is the test's answer,
            // or cancelled when null.
            Factory.Instance.WindowsFactory = new Fake<IWindowsFactory>()
                .On("CreatePasswordWindow", a => new Fake<IPasswordWindow>()
                    .On("ShowModal", b => _typedPassword != null)
                    .On("get_Password", b => _typedPassword).Object)
                .Object;
            // The operator configurations of out/app/: none chosen, the DORLATO one is current.
            ExternalAssembliesSettings.Default["OperatorsPath"] = Path.Combine(PluginsDirectory, "..", "Operators");
            // Created after OperatorsPath is set; cast to PluginService because AddClient calls a
            // non-public loader on its base class.
            _plugins = (PluginService)Factory.Instance.Library.CreateServices().PluginsHandler;

            // As LibraryFactory.InitializeServicesProps creates it, listening to the plug-ins.
            _vpn = new VpnManager();
            // Unconfigured fakes answer every call with a default value, so routing, device and
            // adapter work does nothing here.
            _vpn.SetRoutingHelper(new Fake<IRoutingHelper>().Object);
            _vpn.SetDevicesService(new Fake<IDevicesService>().Object);
            _vpn.SetAdaptersHelper(new Fake<IAdaptersHelper>().Object);
            // Called after the three setters so the manager starts with the fakes in place.
            _vpn.Initialize();
            // Subscribed after Initialize: only failures raised from here on are recorded, each as
            // its ActionStatus.
            _vpn.ConnectionCallUnsuccessful += (sender, e) => _connectionFailures.Add(e.Element);
        }

        public void Dispose()
        {
            // Every launched program leaves a .pid file; killing each one found ends tunnels a
            // failed test left running before the folder is deleted.
            foreach (string pidFile in Directory.GetFiles(_programFiles, "*.pid", SearchOption.AllDirectories))
            {
                Stop(pidFile);
            }
            Environment.SetEnvironmentVariable("ProgramFiles", _oldProgramFiles);
            // Reload drops the in-memory OperatorsPath written by the constructor.
            ExternalAssembliesSettings.Default.Reload();
            // The false argument makes a missing key no error, since most tests create neither
            // key.
            Registry.LocalMachine.DeleteSubKeyTree(CiscoKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(JuniperKey, false);
            // VpnManager keeps the selected profile's key in the user settings.
            LibrarySettings.Default.VpnProfile = null;
            // Deleted last, after the processes writing into it are stopped.
            Directory.Delete(_directory, true);
        }

        // --- Jobs -----------------------------------------------------------------------------

        [Fact]
        public void ProfilesAreAddedEditedExportedAndDeletedInTheClientsFile()
        {
            // Editing profiles needs no client program, so none is installed in this test.
            IVpnClient client = AddClient("DORLATO.Dashboard.Plugins.Vpn.Forti.dll", "SslFortiVpnPlugin");
            client.Initialize();

            // Add, as the tab's new-profile dialog does: a clone of a new profile is edited, then
            // put in its place.
            IVpnProfile created = client.CreateNewProfile();
            dynamic office = created.Clone();
            office.Name = "Office";
            office.LaunchInfo.Server = "127.0.0.1:10443";
            // UpdateProfile(old, new) puts the second profile where the first was; here the first
            // is the blank profile from CreateNewProfile.
            client.UpdateProfile(created, office);

            // Edit: the edited clone replaces the profile.
            dynamic edited = ((IVpnProfile)office).Clone();
            edited.LaunchInfo.Server = "127.0.0.2:10443";
            client.UpdateProfile(office, edited);

            // Export: a renamed copy is added beside the profile.
            dynamic exported = ((IVpnProfile)edited).Clone();
            exported.Name = "Office (copy)";
            // A fresh blank profile as the first argument makes the copy a new entry instead of
            // replacing the edited one, which is why two profiles are listed below.
            client.UpdateProfile(client.CreateNewProfile(), exported);

            // A new client initialized from scratch sees only what was saved, so the assertion
            // checks what was persisted rather than the in-memory list.
            IVpnClient reloaded = AddClient("DORLATO.Dashboard.Plugins.Vpn.Forti.dll", "SslFortiVpnPlugin");
            reloaded.Initialize();
            Assert.Equal(new[] { "Office:127.0.0.2:10443", "Office (copy):127.0.0.2:10443" }, Describe(reloaded));

            // Deleted through the manager; the copy shares the server but not the name, and stays.
            _vpn.DeleteProfile((IVpnProfile)edited);
            reloaded = AddClient("DORLATO.Dashboard.Plugins.Vpn.Forti.dll", "SslFortiVpnPlugin");
            reloaded.Initialize();
            Assert.Equal(new[] { "Office (copy):127.0.0.2:10443" }, Describe(reloaded));
        }

        [Fact]
        public void FortiSslProfileConnectsWithItsServerAndCredentialsAndDisconnects()
        {
            string client = Install(Path.Combine("Fortinet", "FortiClient", "FortiSSLVPNclient.exe"));
            IVpnClient forti = AddClient("DORLATO.Dashboard.Plugins.Vpn.Forti.dll", "SslFortiVpnPlugin");
            dynamic profile = AddProfile(forti, "Office", p =>
            {
                p.LaunchInfo.Server = "127.0.0.1:10443";
                p.LaunchInfo.UserName = "alice";
                p.LaunchInfo.Password = "secret";
            });
            // True when the manager accepts the pair; ConnectCurrent and DisconnectCurrent then
            // act on this selection.
            Assert.True(_vpn.TrySelectProfile(forti, (IVpnProfile)profile));

            _vpn.ConnectCurrent();
            // Connecting may return before the program is running, so the test waits for its .pid
            // file and keeps the process to check that disconnecting ends it.
            Process tunnel = WaitForTunnel(client);
            // Each launch appends one line to .args: the first holds the connect call, the second
            // the disconnect call.
            Assert.Equal("connect -h 127.0.0.1:10443 -u alice:secret", File.ReadAllLines(client + ".args")[0]);

            _vpn.DisconnectCurrent();
            Assert.True(tunnel.WaitForExit(10000));
            Assert.Equal("disconnect", File.ReadAllLines(client + ".args")[1]);
            Assert.Empty(_connectionFailures);
        }

        [Fact]
        public void CiscoProfileConnectsItsTunnelFromTheRegisteredInstallAndDisconnectionEndsIt()
        {
            string client = Install(Path.Combine("Cisco", "vpnclient.exe"));
            string installPath = Path.GetDirectoryName(client);
            Directory.CreateDirectory(Path.Combine(installPath, "Profiles"));
            // Only the file's name matters here; the tunnel listed below is "office", taken from
            // office.pcf in the Profiles folder of the registered install path.
            File.WriteAllText(Path.Combine(installPath, "Profiles", "office.pcf"), "[main]");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(CiscoKey))
            {
                key.SetValue("InstallPath", installPath);
            }

            IVpnClient cisco = AddClient("DORLATO.Dashboard.Plugins.Vpn.Cisco.dll", "CiscoVpnPlugin");
            cisco.Initialize();
            dynamic profile = AddProfile(cisco, "Office", p => p.ProfileName = "office");
            // Initialized again by AddProfile, as the tab's dialogs do: each tunnel is listed once.
            Assert.Equal(new[] { "office" }, (IEnumerable<string>)((dynamic)cisco).Tunnels);
            Assert.True(_vpn.TrySelectProfile(cisco, (IVpnProfile)profile));

            _vpn.ConnectCurrent();
            Process tunnel = WaitForTunnel(client);
            Assert.Equal("connect office", File.ReadAllLines(client + ".args")[0]);

            _vpn.DisconnectCurrent();
            Assert.True(tunnel.WaitForExit(10000));
            Assert.Equal("disconnect", File.ReadAllLines(client + ".args")[1]);
            Assert.Empty(_connectionFailures);
        }

        [Fact]
        public void JuniperProfileConnectsTheSelectedInstallWithThePasswordAskedAndDisconnects()
        {
            string client = InstallJuniper();
            IVpnClient juniper = AddClient("DORLATO.Dashboard.Plugins.Vpn.Juniper.dll", "JuniperVpnPlugin");
            juniper.Initialize();
            // Single throws unless exactly the one install registered above was found.
            string installPath = ((IList<string>)((dynamic)juniper).InstallPaths).Single();
            Assert.Equal(Path.GetDirectoryName(client), installPath);
            dynamic profile = AddProfile(juniper, "Office", p =>
            {
                // No password is set on the profile; the fake password window supplies "secret",
                // which is why it appears in the expected command line.
                p.Url = "https://127.0.0.1:8443/";
                p.UserName = "alice";
                p.Realm = "Users";
                p.SelectedClient = installPath;
            });
            Assert.True(_vpn.TrySelectProfile(juniper, (IVpnProfile)profile));

            _vpn.ConnectCurrent();
            // No .pid wait for this client: the test polls until .args has one line, then two
            // after disconnecting, the second launch carrying -stop.
            Assert.Equal(new[] { "-url https://127.0.0.1:8443/ -c -u alice -p secret -r Users" }, WaitForArguments(client, 1));
            _vpn.DisconnectCurrent();
            Assert.Equal("-stop", WaitForArguments(client, 2)[1]);
            Assert.Empty(_connectionFailures);
        }

        [Fact]
        public void JunosProfileConnectsWithItsAddressCredentialsAndRealmAndDisconnects()
        {
            string client = Install(Path.Combine("Juniper Networks", "Junos Pulse", "PulseLauncher.exe"));
            IVpnClient junos = AddClient("DORLATO.Dashboard.Plugins.Vpn.Junos.dll", "JunosVpnPlugin");
            dynamic profile = AddProfile(junos, "Office", p =>
            {
                p.LaunchInfo.Url = "https://127.0.0.1:8443/";
                p.LaunchInfo.UserName = "alice";
                p.LaunchInfo.Password = "secret";
                p.LaunchInfo.Realm = "Users";
            });
            Assert.True(_vpn.TrySelectProfile(junos, (IVpnProfile)profile));

            _vpn.ConnectCurrent();
            Process tunnel = WaitForTunnel(client);
            Assert.Equal("connect -url https://127.0.0.1:8443/ -u alice -p secret -r Users", File.ReadAllLines(client + ".args")[0]);

            _vpn.DisconnectCurrent();
            Assert.True(tunnel.WaitForExit(10000));
            // Unlike the other clients' disconnect lines, this one repeats the profile's URL.
            Assert.Equal("disconnect -url https://127.0.0.1:8443/", File.ReadAllLines(client + ".args")[1]);
        }

        // --- Mistakes the code checks for -----------------------------------------------------

        [Fact]
        public void CancelledJuniperPasswordLaunchesNothing()
        {
            string client = InstallJuniper();
            IVpnClient juniper = AddClient("DORLATO.Dashboard.Plugins.Vpn.Juniper.dll", "JuniperVpnPlugin");
            juniper.Initialize();
            string installPath = ((IList<string>)((dynamic)juniper).InstallPaths).Single();
            dynamic profile = AddProfile(juniper, "Office", p =>
            {
                p.Url = "https://127.0.0.1:8443/";
                p.UserName = "alice";
                p.Realm = "Users";
                p.SelectedClient = installPath;
            });
            Assert.True(_vpn.TrySelectProfile(juniper, (IVpnProfile)profile));
            // Set after selection, so only the password prompt raised while connecting is
            // cancelled.
            _typedPassword = null;

            _vpn.ConnectCurrent();

            // The cancelled prompt is reported once as a configuration error, and the missing
            // .args file shows that no program was started.
            Assert.Equal(ActionStatus.ConfigurationError, Assert.Single(_connectionFailures));
            Assert.False(File.Exists(client + ".args"));
        }

        [Fact]
        public void ProfileWithoutServerIsAConfigurationErrorAndLaunchesNothing()
        {
            string client = Install(Path.Combine("Fortinet", "FortiClient", "FortiSSLVPNclient.exe"));
            IVpnClient forti = AddClient("DORLATO.Dashboard.Plugins.Vpn.Forti.dll", "SslFortiVpnPlugin");
            // Only a user name is filled, so the server stays empty.
            dynamic profile = AddProfile(forti, "Nowhere", p => p.LaunchInfo.UserName = "alice");
            Assert.True(_vpn.TrySelectProfile(forti, (IVpnProfile)profile));

            _vpn.ConnectCurrent();

            Assert.Equal(ActionStatus.ConfigurationError, Assert.Single(_connectionFailures));
            // No .args file means the client program was never started.
            Assert.False(File.Exists(client + ".args"));
        }

        [Fact]
        public void UnselectingAProfileThatIsNotConnectedLaunchesNoDisconnection()
        {
            string client = Install(Path.Combine("Fortinet", "FortiClient", "FortiSSLVPNclient.exe"));
            IVpnClient forti = AddClient("DORLATO.Dashboard.Plugins.Vpn.Forti.dll", "SslFortiVpnPlugin");
            dynamic profile = AddProfile(forti, "Office", p => p.LaunchInfo.Server = "127.0.0.1:10443");
            Assert.True(_vpn.TrySelectProfile(forti, (IVpnProfile)profile));
            // Selecting alone does not connect: the client is still Disconnected.
            Assert.Equal(ConnectionState.Disconnected, forti.State);

            // A null client and profile clear the selection; nothing was connected, and the
            // missing .args file shows that no disconnect program ran.
            Assert.True(_vpn.TrySelectProfile(null, null));

            Assert.Null(_vpn.Current);
            Assert.False(File.Exists(client + ".args"));
        }

        [Fact]
        public void ConsoleClientExitCodesAreComparedWithTheSuccessCodes()
        {
            string client = Install(Path.Combine("Fortinet", "FortiClient", "FortiSSLVPNclient.exe"));
            IVpnClient forti = AddClient("DORLATO.Dashboard.Plugins.Vpn.Forti.dll", "SslFortiVpnPlugin");
            // A settings name instead of a server, giving the command line "connect -s office".
            dynamic profile = AddProfile(forti, "Office", p => p.LaunchInfo.SettingsName = "office");
            Assert.True(_vpn.TrySelectProfile(forti, (IVpnProfile)profile));
            // As an administrator sets it in the exe config: wait for the console client's code.
            var settings = (System.Configuration.ApplicationSettingsBase)forti.GetType().Assembly
                .GetType("DORLATO.Dashboard.Plugins.Vpn.Forti.Properties.LaunchSettings")
                .GetProperty("Default").GetValue(null);
            // The settings type and its property type are reached by reflection from the plug-in's
            // own assembly, and the property's value is built with Activator.
            dynamic exitInfo = Activator.CreateInstance(settings.Properties["ConsoleConnectionExitInfo"].PropertyType);
            exitInfo.WaitForExit = true;
            exitInfo.SuccessCode = 0;
            exitInfo.AlreadySuccessCode = 3;
            // Changes only the in-memory settings; Reload in the finally block restores the saved
            // values for later tests.
            settings["ConsoleConnectionExitInfo"] = exitInfo;
            try
            {
                // Exit code 3 equals AlreadySuccessCode, and calling Connect on the client
                // directly returns ActionFailure without going through the manager, so nothing is
                // recorded yet.
                Environment.SetEnvironmentVariable("VPNSTUB_EXIT", "3");
                Assert.Equal(ActionStatus.ActionFailure, forti.Connect());

                Environment.SetEnvironmentVariable("VPNSTUB_EXIT", "7");
                // Exit code 7 matches neither code: through the manager it throws with the code in
                // the message and records exactly one Failed status.
                var error = Assert.Throws<VpnClientException>(() => _vpn.ConnectCurrent());
                Assert.Equal("Error 7: The VPN connection failed.", error.Message);
                Assert.Equal(ActionStatus.Failed, Assert.Single(_connectionFailures));
                // Both attempts launched the program with the same arguments, one .args line each.
                Assert.Equal(new[] { "connect -s office", "connect -s office" }, File.ReadAllLines(client + ".args"));
            }
            finally
            {
                settings.Reload();
            }
        }

        [Fact]
        public void CiscoClientThatIsNotInstalledCannotBeInitialized()
        {
            // No program is installed and no registry key is written, so Initialize finds no
            // install.
            IVpnClient cisco = AddClient("DORLATO.Dashboard.Plugins.Vpn.Cisco.dll", "CiscoVpnPlugin");

            var error = Assert.Throws<VpnClientException>(() => cisco.Initialize());
            Assert.Equal("The Cisco VPN client is not installed.", error.Message);
        }

        // --- Helpers --------------------------------------------------------------------------

        /// <summary>
        /// Loads the plug-in from out/app/Plugins/ through the plug-in service, which activates it
        /// for the current operator configuration and hands its client type to VpnManager through
        /// the plug-ins listener of the group Vpn.
        /// </summary>
        private IVpnClient AddClient(string assembly, string pluginName)
        {
            // Loaded by path from the build output; the tests do not reference the plug-in
            // assemblies.
            Assembly plugins = Assembly.LoadFrom(Path.Combine(PluginsDirectory, assembly));
            // By name: Mono has no WPF, so the template plug-ins' types of the assembly do not load.
            // The type is given to the service as its listing of the assembly's types gives it.
            string space = Path.GetFileNameWithoutExtension(assembly);
            // The plug-in class is expected at <assembly file name>.Plugins.<pluginName>, so X.dll
            // and P give X.Plugins.P; true makes a wrong name throw here.
            Type type = plugins.GetType(space + ".Plugins." + pluginName, true);
            // The base class's non-public loader, given one ExportedPluginAttribute with the type,
            // low importance, the assembly's full name and an empty string array.
            typeof(PluginService).BaseType.GetMethod("LoadElementsFromExportedTypes", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(_plugins, new object[] { new List<ExportedPluginAttribute> { new ExportedPluginAttribute(type, ElementImportance.Low, plugins.FullName, new string[0]) } });
            // Last rather than First: calling AddClient again for the same type adds another
            // plug-in and client, and the newest one is wanted.
            var vpnType = (VpnType)_plugins.GetLoadedPlugins().Last(p => p.GetType() == type).Extension;
            // The manager's client whose TypeInfo is that plug-in's VpnType, again the newest one.
            return _vpn.VpnClients.Last(c => c.TypeInfo == vpnType);
        }

        private static dynamic AddProfile(IVpnClient client, string name, Action<dynamic> fill)
        {
            // Initialize runs on every call, even for a client already initialized; the
            // registry-based test checks that each tunnel is still listed once.
            client.Initialize();
            IVpnProfile created = client.CreateNewProfile();
            // The clone is what gets edited and saved; the blank profile only marks where it goes.
            dynamic profile = created.Clone();
            profile.Name = name;
            fill(profile);
            client.UpdateProfile(created, profile);
            // The saved clone is returned, for the test to select or delete.
            return profile;
        }

        private static IEnumerable<string> Describe(IVpnClient client)
        {
            foreach (dynamic profile in (System.Collections.IEnumerable)((dynamic)client).Profiles)
            {
                yield return profile.Name + ":" + profile.LaunchInfo.Server;
            }
        }

        /// <summary>
        /// Copies the stand-in, built beside the tests, under the given name in %ProgramFiles%.
        /// </summary>
        private string Install(string relativePath)
        {
            string path = Path.Combine(_programFiles, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The program named vpnclient beside the test assembly is copied under the file name
            // the plug-in looks for.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(VpnPluginsTests).Assembly.Location), "vpnclient"), path);
            // chmod +x marks the copy executable and is awaited, so a plug-in can start the file
            // right away.
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        /// <summary>
        /// The Juniper client, registered under HKLM as the plug-in looks for it.
        /// </summary>
        private string InstallJuniper()
        {
            string client = Install(Path.Combine("Juniper", "Network Connect", "nclauncher.exe"));
            // The install path is the launcher's folder, which the plug-in's InstallPaths then
            // lists.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(JuniperKey + @"\Network Connect"))
            {
                key.SetValue("InstallPath", Path.GetDirectoryName(client));
            }
            return client;
        }

        private static string[] WaitForArguments(string client, int count)
        {
            // Polls every 100 ms for at most 100 rounds, about 10 s, until .args exists with at
            // least count lines; after a timeout it reads anyway, so a missing file throws there.
            for (int i = 0; i < 100 && (!File.Exists(client + ".args") || File.ReadAllLines(client + ".args").Length < count); i++)
            {
                Thread.Sleep(100);
            }
            return File.ReadAllLines(client + ".args");
        }

        private static Process WaitForTunnel(string client)
        {
            // The same 10 s poll for the .pid file; if it never appears, the read below throws.
            for (int i = 0; i < 100 && !File.Exists(client + ".pid"); i++)
            {
                Thread.Sleep(100);
            }
            // Trim removes a trailing newline before the process id is parsed.
            return Process.GetProcessById(int.Parse(File.ReadAllText(client + ".pid").Trim()));
        }

        private static void Stop(string pidFile)
        {
            try
            {
                // Any failure, such as an exited process or an unreadable file, is ignored so
                // cleanup goes on with the next file.
                Process.GetProcessById(int.Parse(File.ReadAllText(pidFile).Trim())).Kill();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stand-in for an interface: a call runs the handler given for its method name (a generic
        /// method with its type argument: "Create&lt;Int32&gt;"), or gives the default value.
        /// </summary>
        private sealed class Fake<T> : RealProxy
        {
            /// <summary>
            /// Handlers keyed by method name, or by name plus the first type argument's name such
            /// as "Create&lt;Int32&gt;"; calling On again with a key replaces its handler.
            /// </summary>
            private readonly Dictionary<string, Func<object[], object>> _calls = new Dictionary<string, Func<object[], object>>();

            public Fake() : base(typeof(T)) { }

            /// <summary>
            /// Each read returns a transparent proxy whose calls all reach Invoke below.
            /// </summary>
            public T Object { get { return (T)GetTransparentProxy(); } }

            /// <summary>
            /// Returns this so registrations chain, as the constructor's password window does.
            /// </summary>
            public Fake<T> On(string method, Func<object[], object> handler) { _calls[method] = handler; return this; }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var method = (MethodInfo)call.MethodBase;
                object result = null;
                Func<object[], object> handler;
                // The generic key is tried first, so "Create<Int32>" wins over "Create"; property
                // reads arrive under accessor names such as "get_Password".
                if ((method.IsGenericMethod && _calls.TryGetValue(method.Name + "<" + method.GetGenericArguments()[0].Name + ">", out handler))
                    || _calls.TryGetValue(method.Name, out handler))
                {
                    result = handler(call.Args);
                }
                else if (method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                {
                    // Unhandled value-type results get their default, such as false or 0;
                    // reference and void results stay null.
                    result = Activator.CreateInstance(method.ReturnType);
                }
                // The handler's result becomes the return value, and no out arguments are passed
                // back.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
