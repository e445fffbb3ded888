/*
 * Exercises the library's infrastructure: loading operator and plug-in assemblies compiled on the
 * fly, the remote configuration updater against a local HTTP server, and the task, lock, cache,
 * state-waiting, update-condition, plug-in selection, device-tree, settings-store, launcher and
 * argument services. Each test instance points the shared Factory singleton at its own fresh
 * temporary folder and installs fake helper and library factories before any service is built.
 * Fake<T> is a RealProxy that answers interface calls by method name. StandInServer records each
 * posted body and replies with the answer the test supplies. Dispose reloads the settings the
 * tests changed and removes the folder.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Helpers;
using DORLATO.Dashboard.Library.Properties;
using Microsoft.CSharp;
using Xunit;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;
using Factory = DORLATO.DashBoard.Core.Factory;
using InstallState = DORLATO.DashBoard.Core.BusinessEntities.InstallState;

namespace Dashboard.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so the constructor and Dispose run around each
    /// test and every test gets a separate folder.
    /// </summary>
    public class LibraryInfrastructureTests : IDisposable
    {
        /// <summary>
        /// Both configuration paths of the shared factory point here, so everything the services
        /// persist lands in this folder and is deleted with it.
        /// </summary>
        private readonly string _directory;

        public LibraryInfrastructureTests()
        {
            // The "N" format gives 32 hex digits without hyphens, so folders from other runs or
            // test instances never collide.
            _directory = Path.Combine(Path.GetTempPath(), "dashboard-infrastructure-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_directory);
            Factory.Instance.LocalUserConfigurationPath = _directory;
            Factory.Instance.AllUsersConfigurationPath = _directory;
            Factory.Instance.Lists = new ListsFactory();
            // Services built in the tests take their helpers from these shared factory properties,
            // so they must be set before any service is constructed.
            Factory.Instance.SpecificHelpers = new DORLATO.Dashboard.Helpers.Specific.SpecificHelpersFactory();
            // The helpers the client's HelpersFactory hands out, as the Library writes them.
            Factory.Instance.Helpers = new Fake<IHelpersFactory>()
                .On("CreateLockHelper", a => new LockHelper())
                .On("CreateWebHelper", a => new WebHelper())
                .On("CreateWebClient", a => new DORLATO.Dashboard.Library.Helpers.WebClient())
                .On("CreateActionsLoop", a => new Fake<IActionsLoop>().On("SyncForEach", ForEach).Object)
                .Object;
            // Only the application id and the entry version are answered; any other library member
            // returns null or the default value. The id "test-installation" is later looked for in
            // the posted request.
            Factory.Instance.Library = new Fake<ILibraryFactory>()
                .On("get_ApplicationId", a => "test-installation")
                .On("get_EntryAssemblyVersionInfo", a => new VersionInfo { CurrentVersion = new Version(3, 0, 0, 0) })
                .Object;
        }

        /// <summary>
        /// Reload throws away the values the tests assigned through the settings indexers (paths,
        /// update URL), so the next test starts from the stored settings.
        /// </summary>
        public void Dispose()
        {
            ExternalAssembliesSettings.Default.Reload();
            UpdaterSettings.Default.Reload();
            // An IOException during the recursive delete, such as a file still held open, is
            // ignored so cleanup never fails a test.
            try
            {
                Directory.Delete(_directory, true);
            }
            catch (IOException)
            {
            }
        }

        // --- Jobs -----------------------------------------------------------------------------

        [Fact]
        public void PluginsOfTheSelectedOperatorAreLoadedFromTheFolder()
        {
            string operators = Directory.CreateDirectory(Path.Combine(_directory, "Operators")).FullName;
            string plugins = Directory.CreateDirectory(Path.Combine(_directory, "Plugins")).FullName;
            Compile(Path.Combine(operators, "Dashboard.Operators.Probe.dll"), OperatorsSource);
            Compile(Path.Combine(plugins, "DORLATO.Dashboard.Plugins.Probe.dll"), PluginsSource);
            // A file that carries the plug-in naming but is not an assembly, used to show that
            // loading skips it rather than failing.
            File.WriteAllText(Path.Combine(plugins, "DORLATO.Dashboard.Plugins.Broken.dll"), "not an assembly");
            ExternalAssembliesSettings.Default["OperatorsPath"] = operators;
            ExternalAssembliesSettings.Default["PluginsPath"] = plugins;
            // These indexer assignments change only the in-memory settings; Dispose reloads them
            // afterwards.
            ExternalAssembliesSettings.Default["DiscoverElementsUsingCustomAttributes"] = true;
            ExternalAssembliesSettings.Default["PluginsAvoidQuickRefresh"] = false;

            // Start finds both operator types in the compiled assembly; the codes are sorted
            // before comparing, so discovery order does not matter.
            var host = new MinimalServiceHost();
            host.Start();
            Assert.Equal(new[] { "OPA", "OPB" }, host.Operators.Select(o => o.Code).OrderBy(c => c));
            Assert.Equal("OPA", host.Select(new OperatorSelectionKey { Code = "OPA" }).Code);

            // The plug-in service is tied to the operator host so that changing the selected
            // operator changes which plug-ins are active.
            var service = new PluginService { TaskManager = new TaskManager(null) };
            service.SetOperatorConfigurationService(host);
            service.Initialize();
            var added = new List<string>();
            var removed = new List<string>();
            var listener = new PluginsListener<string>();
            listener.SetPluginsService(service);
            // The removal callback records the extension and returns true; both lists keep a full
            // history, so later asserts see everything that has happened.
            listener.Register("probe", added.Add, e => { removed.Add(e); return true; });

            service.Start();
            // Only the plug-in exported for the current operator; the broken file is skipped.
            Assert.Equal(new[] { "extension OPA" }, added);

            // Switching the selection to OPB adds OPB's extension and removes OPA's without
            // another Start call.
            host.Select(new OperatorSelectionKey { Code = "OPB" });
            Assert.Equal(new[] { "extension OPA", "extension OPB" }, added);
            Assert.Equal(new[] { "extension OPA" }, removed);

            // A forced operator wins over the key.
            host.ForceOperator("OPA");
            Assert.Equal("OPA", host.Select(new OperatorSelectionKey { Code = "OPB" }).Code);
        }

        [Fact]
        public void RemoteConfigurationIsAskedAndHandedToTheModules()
        {
            // Every request is answered with the XML in Answer, which lists a "plugins" module and
            // an "other" module.
            using (var server = new StandInServer(request => Answer))
            {
                UpdaterSettings.Default["ConfigurationUpdateUrl"] = server.Address;
                var updater = CreateConfigurationUpdater();
                var modules = new List<string>();
                // Only modules named "plugins" reach this handler; the "other" entry in the answer
                // has no registered updater and is never reported.
                updater.RegisterUpdater("plugins", (s, e) => modules.Add(e.Element.Url));
                // A module that unregisters is told nothing.
                EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<ModularUpdaterInfo>> dropped = (s, e) => modules.Add("dropped");
                updater.RegisterUpdater("plugins", dropped);
                updater.UnregisterUpdater("plugins", dropped);
                var states = new List<UpdateState>();
                // The event counters must be attached before Start so that the first refresh is
                // counted.
                updater.UpdateEnded += (s, e) => states.Add(e.State);
                int rejected = 0;
                updater.RefreshRejected += (s, e) => rejected++;
                updater.Start();

                updater.RefreshImmediatly(true);
                Assert.Equal(UpdateState.Success, Assert.Single(states));
                // Only the plug-in module's URL arrives, and the unregistered handler added
                // nothing.
                Assert.Equal(new[] { "http://127.0.0.1/plugin.dll" }, modules);
                // Single also proves that exactly one request was posted.
                string request = server.Requests.Single();
                // The posted request must carry the application id from the library fake as Id0
                // and an Id2 attribute, and must not contain the digits of the phone number the
                // MSISDN fake returns.
                Assert.Contains("Id0=\"test-installation\"", request);
                Assert.Contains("Id2=", request);
                Assert.DoesNotContain("612345678", request);

                // Asked again within the global ignore interval: rejected, nothing is posted.
                updater.RefreshImmediatly(true);
                // The second refresh raises RefreshRejected once, and the server still holds only
                // the first request.
                Assert.Equal(1, rejected);
                Assert.Single(server.Requests);
            }
        }

        [Fact]
        public void FailingConfigurationServerEndsTheCheckInError()
        {
            // A null answer makes the server reply with status 500, which must end the check with
            // UpdateState.Error.
            using (var server = new StandInServer(request => null))
            {
                UpdaterSettings.Default["ConfigurationUpdateUrl"] = server.Address;
                var updater = CreateConfigurationUpdater();
                var states = new List<UpdateState>();
                updater.UpdateEnded += (s, e) => states.Add(e.State);
                updater.Start();

                updater.RefreshImmediatly(true);
                Assert.Equal(UpdateState.Error, Assert.Single(states));
            }
        }

        // --- Rules ----------------------------------------------------------------------------

        [Fact]
        public void TaskManagerRunsOnceAndOnlyTheLatestRequest()
        {
            var tasks = new TaskManager(null);
            var token = new object();
            bool nested = false;
            // The nested ExecuteOnce runs on the same thread with the same token and still returns
            // true, so the guard lets its own thread back in.
            Assert.True(tasks.ExecuteOnce(token, () => nested = tasks.ExecuteOnce(token, () => { })));
            Assert.True(nested);

            bool otherThread = true;
            // While the outer call holds the token, a second thread asking with the same token
            // gets false; Join keeps the outer call open until that thread has finished.
            tasks.ExecuteOnce(token, () =>
                {
                    var thread = new Thread(() => otherThread = tasks.ExecuteOnce(token, () => { }));
                    thread.Start();
                    thread.Join();
                });
            Assert.False(otherThread);

            var runs = new List<int>();
            var done = new ManualResetEvent(false);
            // The second request with the same token replaces the first before its 200 ms delay
            // ends, so only the 50 ms one runs. Its last delegate sets done; the extra 300 ms
            // sleep outlasts the first request's delay, proving it was dropped and not merely
            // late.
            tasks.ExecuteLatest(TimeSpan.FromMilliseconds(200), token, () => runs.Add(1));
            tasks.ExecuteLatest(TimeSpan.FromMilliseconds(50), token, () => runs.Add(2), null, () => done.Set());
            Assert.True(done.WaitOne(2000));
            Thread.Sleep(300);
            Assert.Equal(new[] { 2 }, runs);
        }

        [Fact]
        public void LockHelperLimitsTimeButNotWhilePaused()
        {
            var helper = new LockHelper();
            // A body running 1000 ms under a 100 ms limit ends with TimeoutException.
            Assert.Throws<TimeoutException>(() => helper.RunTimeoutProcedure(TimeSpan.FromMilliseconds(100), () => Thread.Sleep(1000)));
            // Pausing the current thread's timeout contexts lets a 400 ms sleep pass a 150 ms
            // limit, and the function's result 3 is still returned.
            Assert.Equal(3, helper.RunTimeoutFunction(TimeSpan.FromMilliseconds(150), () =>
                {
                    helper.PauseCurrentThreadTimeoutsContexts();
                    Thread.Sleep(400);
                    helper.ResumeCurrentThreadTimeoutsContexts();
                    return 3;
                }));
            // An exception thrown inside the body reaches the caller with its own type, not
            // wrapped.
            Assert.Throws<InvalidOperationException>(() => helper.RunTimeoutProcedure(TimeSpan.FromSeconds(5), () => { throw new InvalidOperationException(); }));

            var held = new ManualResetEvent(false);
            var release = new ManualResetEvent(false);
            // The other thread takes the lock and keeps it until release is set; held guarantees
            // the lock is taken before the timed attempt below.
            new Thread(() => helper.RunLockedProcedure(null, () => { held.Set(); release.WaitOne(); })).Start();
            held.WaitOne();
            // A locked call with a 50 ms limit cannot get the held lock and throws
            // TimeoutException; setting release afterwards lets the other thread end.
            Assert.Throws<TimeoutException>(() => helper.RunLockedProcedure(TimeSpan.FromMilliseconds(50), () => { }));
            release.Set();
        }

        [Fact]
        public void CacheKeepsAnswersOnlyWhenEnabledAndWhileValid()
        {
            var cache = new CacheService<string, string> { Lifetime = TimeSpan.FromMilliseconds(150) };
            string value;
            cache.Set("a", "1");
            // Set on a cache that has not been enabled stores nothing, so the lookup fails.
            Assert.False(cache.TryGetValue("a", out value));

            cache.Enabled = true;
            cache.Set("a", "1");
            Assert.True(cache.TryGetValue("a", out value));
            // Sleeping 250 ms outlasts the 150 ms lifetime, so the entry is treated as expired.
            Thread.Sleep(250);
            Assert.False(cache.TryGetValue("a", out value));
        }

        [Fact]
        public void SyncActionWaitsForAFinalState()
        {
            // The current state "connecting" is neither a success nor an error state, so
            // DoSyncAction has to wait for a GoState call.
            var runner = new SyncActionRunner<string> { GetCurrentStateAction = () => "connecting" };
            var states = new TransitionsStates<string> { SucceedStates = new[] { "connected" }, ErrorStates = new[] { "error" } };
            var timeout = new ChecksTimeout(TimeSpan.FromSeconds(5), TimeSpan.FromMilliseconds(20));

            Assert.Equal(ActionStatus.Success, runner.DoSyncAction(() =>
                {
                    // The state changes on a pool thread 50 ms later, while DoSyncAction is
                    // already waiting, and the wait ends with Success.
                    ThreadPool.QueueUserWorkItem(s => { Thread.Sleep(50); runner.GoState("connected"); });
                    return ActionStatus.Success;
                }, states, timeout));
            // Reaching an error state yields Failure even though the action itself returned
            // Success.
            Assert.Equal(ActionStatus.Failure, runner.DoSyncAction(() => { runner.GoState("error"); return ActionStatus.Success; }, states, timeout));
            // A Denied result from the action is returned without waiting for a state.
            Assert.Equal(ActionStatus.Denied, runner.DoSyncAction(() => ActionStatus.Denied, states, timeout));
            // No state change happens, so the 100 ms limit ends the wait with Timeout.
            Assert.Equal(ActionStatus.Timeout, runner.DoSyncAction(() => ActionStatus.Success, states, new ChecksTimeout(TimeSpan.FromMilliseconds(100), TimeSpan.FromMilliseconds(20))));
        }

        [Fact]
        public void UpdateConditionsCompareModuleVersions()
        {
            var installed = new Version(2, 1);
            // Installed 2.1 compared with 2.2: LesserThan is true and GreaterOrEquals false;
            // Equals 2.1 is true.
            Assert.True(ApplicationUpdaterService.IsConditionMet(installed, Operator.LesserThan, new Version(2, 2)));
            Assert.False(ApplicationUpdaterService.IsConditionMet(installed, Operator.GreaterOrEquals, new Version(2, 2)));
            Assert.True(ApplicationUpdaterService.IsConditionMet(installed, Operator.Equals, new Version(2, 1)));
            // A missing installed version (null) meets NotEquals but not LesserThan.
            Assert.True(ApplicationUpdaterService.IsConditionMet(null, Operator.NotEquals, new Version(2, 1)));
            Assert.False(ApplicationUpdaterService.IsConditionMet(null, Operator.LesserThan, new Version(2, 1)));
        }

        [Fact]
        public void SelectorPicksTheBestSupportingPlugin()
        {
            var none = Support(int.MinValue);
            var low = Support(1);
            var high = Support(5);
            var tie = Support(5);
            // high and tie both report 5; the result is exactly high, so of equal metrics the
            // earlier one wins, and int.MinValue ranks below any positive metric.
            Assert.Same(high, PluginsSelector<string, IPluginSupport<string>>.FindBest(new[] { none, low, high, tie }, "OP"));
            // When every candidate reports int.MinValue or null, no plug-in is chosen and the
            // result is null.
            Assert.Null(PluginsSelector<string, IPluginSupport<string>>.FindBest(new[] { none, Support(null) }, "OP"));
        }

        [Fact]
        public void DeviceTreeMakesOneDevicePerManagedNode()
        {
            // CorpInstancePatterns is a static list shared by all tests, so the pattern added here
            // is cleared in the finally block.
            CompositeDevice.CorpInstancePatterns.Add(@"^USB\\VID_19D2");
            try
            {
                // Node 1 is a hub whose children are 2 and 6; node 2 has the chain of children 3,
                // 4 and 5. Node 6 has vendor 0000, which the added pattern does not match.
                var nodes = new[]
                    {
                        Node(1, null, 2, null, @"ROOT\HUB", DeviceType.UsbHub),
                        Node(2, 1, 3, 6, @"USB\VID_19D2&PID_0031\1", DeviceType.Unknown),
                        Node(3, 2, null, 4, @"USB\VID_19D2&PID_0031&MI_00\2", DeviceType.Modem),
                        Node(4, 2, null, 5, @"USB\VID_19D2&PID_0031&MI_01\3", DeviceType.InteractivePort),
                        Node(5, 2, null, null, @"USBSTOR\CDROM\4", DeviceType.MassStorage),
                        Node(6, 1, null, null, @"USB\VID_0000&PID_0001\5", DeviceType.Modem)
                    }.ToDictionary(n => n.ElementId);

                // Only node 2 becomes a device; its vendor and product ids are read from its
                // instance id.
                CompositeDevice device = new DeviceInfoTree().BuildDevices(nodes).Single();
                Assert.Equal("19D2", device.VendorId);
                Assert.Equal("0031", device.ProductId);
                // The device holds node 2 and its interfaces 3 and 4; the USBSTOR node 5 is not
                // among them.
                Assert.Equal(new uint[] { 2, 3, 4 }, device.Devices.Select(d => d.ElementId));
                Assert.True(device.IsValid);

                // nodes is keyed by ElementId, so nodes[4] is the MI_01 port; one interface
                // needing reinstall makes the rebuilt device invalid.
                nodes[4].InstallState = InstallState.NeedsReinstall;
                Assert.False(new DeviceInfoTree().BuildDevices(nodes).Single().IsValid);
            }
            finally
            {
                CompositeDevice.CorpInstancePatterns.Clear();
            }
        }

        [Fact]
        public void NamedSettingsAreKeptEncryptedAndListed()
        {
            // Elements are written to a file under _directory/generic, as the file check below
            // shows.
            var store = new MultiplePersistentsElements { Folder = "generic" };
            store.Set("pins", new List<string> { "1234" });
            Assert.Equal(new[] { "1234" }, store.Get<List<string>>("pins"));
            // Reading a name that was never set returns null.
            Assert.Null(store.Get<List<string>>("missing"));
            // The single stored file must not contain the plain text "1234", so the content is not
            // written as readable text.
            Assert.DoesNotContain("1234", Encoding.UTF8.GetString(File.ReadAllBytes(Directory.GetFiles(Path.Combine(_directory, "generic")).Single())));
            // A new instance lists the stored name, so ElementsNames is read from the folder and
            // not from memory.
            Assert.Equal(new[] { "pins" }, new MultiplePersistentsElements { Folder = "generic" }.ElementsNames);

            store.DeleteAll();
            Assert.Empty(store.ElementsNames);
        }

        [Fact]
        public void FileLauncherDecoratesAndIgnoresDoubleLaunches()
        {
            var started = new List<string>();
            var launcher = new FileLauncher();
            launcher.SetLaunchTimeout(TimeSpan.FromMinutes(1));
            // The process fake records the file name of each launch and returns null.
            launcher.SetProcessLauncherHelper(new Fake<IProcessLauncherHelper>().On("Start", a => { started.Add(((LaunchFile)a[0]).FileName); return null; }).Object);
            // The file-manager fake reports ConnectionState.Unconnected, the state under which
            // ConnectionNeeded is raised below.
            launcher.SetFileManager(new Fake<IDongleService>().On("GetConnectionState", a => ConnectionState.Unconnected).Object);
            // Handlers of LaunchingUrl can rewrite the URL before it is started; the started name
            // shows the appended query.
            launcher.LaunchingUrl += (s, e) => e.Element += "?from=dashboard";
            bool refuse = true;
            launcher.ConnectionNeeded += (s, e) => e.Cancel = refuse;

            // The ConnectionNeeded handler cancels, so nothing is started.
            launcher.Launch("http://127.0.0.1/page");
            Assert.Empty(started);

            refuse = false;
            // Two launches of the same URL within the one-minute launch timeout start the program
            // once.
            launcher.Launch("http://127.0.0.1/page");
            launcher.Launch("http://127.0.0.1/page");
            Assert.Equal(new[] { "http://127.0.0.1/page?from=dashboard" }, started);
        }

        [Fact]
        public void CommandArgumentsAreReadByName()
        {
            var arguments = new CommandArgumentsService();
            // The arguments use "/name:value", "-name" and "name=value" forms; THEME=Light comes
            // after /Theme:Dark.
            arguments.Initialize(new[] { "/Theme:Dark", "-debug", "lang=fr", "THEME=Light" });
            string value;
            // Names are matched regardless of case, and the later Light replaces Dark.
            Assert.True(arguments.TryGetValue("theme", out value));
            Assert.Equal("Light", value);
            Assert.True(arguments.TryGetValue("DEBUG", out value));
            // A switch without a value reads as an empty string.
            Assert.Equal(string.Empty, value);
            Assert.True(arguments.TryGetValue("lang", out value));
            Assert.Equal("fr", value);
            Assert.False(arguments.TryGetValue("other", out value));
        }

        // --- Building blocks ------------------------------------------------------------------

        private static readonly string Answer =
            "<?xml version=\"1.0\"?><ConfigurationUpdateInfo><ModularUpdaters>" +
            "<Info><Name>plugins</Name><Url>http://127.0.0.1/plugin.dll</Url></Info>" +
            "<Info><Name>other</Name><Url>http://127.0.0.1/other</Url></Info>" +
            "</ModularUpdaters></ConfigurationUpdateInfo>";

        /// <summary>
        /// Source of two operator types: OperatorB inherits everything from OperatorA and overrides
        /// only Code, giving the codes OPA and OPB.
        /// </summary>
        private const string OperatorsSource = @"
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
namespace Probe
{
    public class OperatorA : DORLATO.Dashboard.Core.Library.OperatorPlugin, IOperatorConfiguration
    {
        public override string Code { get { return ""OPA""; } }
        public string Name { get { return Code; } }
        public string QualityReportsName { get { return null; } }
        public string Logo { get { return null; } }
        public string DefaultAdvertisement { get { return null; } }
        public IWindowsTitles WindowsTitles { get { return null; } }
        public IOperatorMessages Messages { get { return null; } }
        public IOperatorUrls Urls { get { return null; } }
        public IOperatorAccountInfo AccountInfo { get { return null; } }
        public ISmsConfiguration SmsConfiguration { get { return null; } }
        public IRasConfiguration RasConfiguration { get { return null; } }
        public DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IWifiConfiguration WifiConfiguration { get { return null; } }
        public IMsisdnRetrievalConfiguration MsisdnRetrievalConfiguration { get { return null; } }
        public DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.ServicesBarItems ServicesBarItems { get { return null; } }
    }

    public class OperatorB : OperatorA
    {
        public override string Code { get { return ""OPB""; } }
    }
}";

        /// <summary>
        /// Source exporting three types for group "probe": PluginA for OPA, PluginB for OPB, and
        /// NotAPlugin, which does not derive from Plugin and names no operator. Each plug-in's
        /// extension is "extension " plus its operator code, the strings the test expects.
        /// </summary>
        private const string PluginsSource = @"
using DORLATO.Dashboard.Core.BusinessEntities;
[assembly: ExportedPlugin(typeof(Probe.PluginA), ElementImportance.Low, ""probe"", ""OPA"")]
[assembly: ExportedPlugin(typeof(Probe.PluginB), ElementImportance.Low, ""probe"", ""OPB"")]
[assembly: ExportedPlugin(typeof(Probe.NotAPlugin), ElementImportance.Low, ""probe"")]
namespace Probe
{
    public abstract class ProbePlugin : DORLATO.Dashboard.Core.Library.Plugin
    {
        protected ProbePlugin(string operatorCode)
        {
            GroupName = ""probe"";
            Extension = ""extension "" + operatorCode;
            SupportedOperators.Add(operatorCode);
        }
        public override string FriendlyName { get { return GetType().Name; } }
        protected override bool IsEnabled { get { return true; } }
        public override void Initialize() { }
        protected override void OnPluginStarted() { }
        protected override void OnPluginSuspended() { }
        protected override void OnPluginStopped() { }
    }
    public class PluginA : ProbePlugin { public PluginA() : base(""OPA"") { } }
    public class PluginB : ProbePlugin { public PluginB() : base(""OPB"") { } }
    public class NotAPlugin { }
}";

        /// <summary>
        /// Compiles a small assembly against Core, as a plug-in project would be built.
        /// </summary>
        private static void Compile(string path, string source)
        {
            // The assembly is written straight to the given path, where the services look for it.
            var parameters = new CompilerParameters { OutputAssembly = path };
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.Configuration.dll");
            // The compiled code needs Core's types; the assembly that defines IPlugin is
            // referenced through its file location.
            parameters.ReferencedAssemblies.Add(typeof(IPlugin).Assembly.Location);
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            // Warnings are allowed; errors are turned into strings so a failing assertion shows
            // the compiler messages.
            Assert.Empty(results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString()));
        }

        /// <summary>
        /// The configuration updater wired as LibraryFactory wires it, over stand-in services: a SIM
        /// with a known phone number, no device, no connection.
        /// </summary>
        private static ConfigurationUpdater CreateConfigurationUpdater()
        {
            // The same SimGeneralInfo and helper are handed both to the SIM fake and to the
            // updater.
            var simInfo = new SimGeneralInfo { OwnerOperator = "20801" };
            var simHelper = new Fake<ISimHelper>().On("get_CurrentInfo", a => simInfo).Object;
            // The phone number the request must not contain, as checked in
            // RemoteConfigurationIsAskedAndHandedToTheModules.
            var msisdn = new Fake<IMsisdnService>().On("get_CurrentNumber", a => "+33 6 12 34 56 78").Object;
            var sim = new Fake<ISimService>().On("get_MsisdnService", a => msisdn).On("get_SimHelper", a => simHelper).Object;
            // The connection and reports fakes have no handlers, so every call on them returns
            // null or a default value.
            var services = new DashboardServices
                               {
                                   DongleService = new Fake<IDongleService>().On("get_SimService", a => sim).Object,
                                   MainConnectionService = new Fake<IMainConnectionService>().Object,
                                   ReportsService = new Fake<IReportsService>().Object
                               };
            var updater = new ConfigurationUpdater { Services = services, TaskManager = new TaskManager(null) };
            // SetSimHelper is called after construction, outside the initializer.
            updater.SetSimHelper(simHelper);
            return updater;
        }

        /// <summary>
        /// Id and InstanceId get the same string, and every node starts Installed, so a test
        /// changes only what it needs.
        /// </summary>
        private static DeviceInfo Node(uint id, uint? parent, uint? child, uint? sibling, string instanceId, DeviceType type)
        {
            return new DeviceInfo
                       {
                           ElementId = id, Parent = parent, FirstChild = child, NextSibling = sibling, Id = instanceId,
                           InstanceId = instanceId, Type = type, InstallState = InstallState.Installed
                       };
        }

        private static IPluginSupport<string> Support(int? metric)
        {
            // The metric is returned boxed; a null metric yields null from GetSupportMetric.
            return new Fake<IPluginSupport<string>>().On("GetSupportMetric", a => metric).Object;
        }

        /// <summary>
        /// IActionsLoop.SyncForEach as the Interop loop does it: one after the other, errors
        /// swallowed when asked.
        /// </summary>
        private static object ForEach(object[] args)
        {
            // args[0] holds the items, args[1] the delegate to run on each, args[2] whether errors
            // are swallowed.
            foreach (object item in (IEnumerable)args[0])
            {
                try
                {
                    ((Delegate)args[1]).DynamicInvoke(item);
                }
                catch (TargetInvocationException)
                {
                    if (!(bool)args[2])
                    {
                        // When errors are not to be swallowed, the wrapper itself is rethrown and
                        // the remaining items are not visited.
                        throw;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Stand-in for an interface: a call runs the handler given for its method name, or gives
        /// the default value of its type.
        /// </summary>
        private sealed class Fake<T> : RealProxy
        {
            /// <summary>
            /// Handlers are keyed by method name only, so overloads share one handler and property
            /// getters are registered as "get_" plus the name.
            /// </summary>
            private readonly Dictionary<string, Func<object[], object>> _calls = new Dictionary<string, Func<object[], object>>();

            public Fake() : base(typeof(T)) { }

            public T Object { get { return (T)GetTransparentProxy(); } }

            public Fake<T> On(string method, Func<object[], object> handler) { _calls[method] = handler; return this; }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var method = (MethodInfo)call.MethodBase;
                Func<object[], object> handler;
                // Without a handler, a value-type return gets its default through
                // Activator.CreateInstance (0, false, the zero enum value); void and reference
                // types get null.
                object result = _calls.TryGetValue(method.Name, out handler) ? handler(call.Args)
                    : method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
                // The result goes back through the proxy with no out arguments.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Stand-in for an update server: HTTP on 127.0.0.1 at a free port. It keeps each request
        /// body (unzipped) and sends the answer the test gives, or a server error for null.
        /// </summary>
        private sealed class StandInServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly Func<string, string> _answer;
            /// <summary>
            /// Public so the test can read what was posted; entries are added on the serving
            /// thread.
            /// </summary>
            public readonly List<string> Requests = new List<string>();

            public StandInServer(Func<string, string> answer)
            {
                _answer = answer;
                // Listening on port 0 lets the system choose a free port; the probe is stopped at
                // once and its number reused for the HTTP prefix.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                // HttpListener prefixes must end with a slash; the updater is given this full
                // address.
                Address = "http://127.0.0.1:" + port + "/config/";
                _listener.Prefixes.Add(Address);
                _listener.Start();
                // A background thread does not keep the process alive if Dispose is never reached.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public string Address { get; private set; }

            public void Dispose()
            {
                // Closing the listener makes the blocked GetContext throw, which ends the Serve
                // loop.
                _listener.Close();
            }

            private void Serve()
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = _listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    Stream body = context.Request.InputStream;
                    // A gzip-encoded body is unzipped before reading, so Requests always holds
                    // plain text.
                    if (context.Request.Headers["Content-Encoding"] == "gzip")
                    {
                        body = new GZipStream(body, CompressionMode.Decompress);
                    }

                    string request;
                    using (var reader = new StreamReader(body, Encoding.UTF8))
                    {
                        request = reader.ReadToEnd();
                    }

                    // The list is filled on the serving thread, so additions are made under its
                    // lock.
                    lock (Requests)
                    {
                        Requests.Add(request);
                    }

                    string answer = _answer(request);
                    // A null answer from the test becomes status 500 with the body "failure";
                    // anything else is sent with 200.
                    context.Response.StatusCode = answer == null ? 500 : 200;
                    byte[] data = Encoding.UTF8.GetBytes(answer ?? "failure");
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(data, 0, data.Length);
                    context.Response.Close();
                }
            }
        }
    }
}
