/*
 * Exercises the library's services: the SMS store (sending in parts, reading, deleting and
 * restoring, one repository per SIM), mobile and Wi-Fi usage counting, the connection switcher,
 * SMS length rules, operator grouping, main connection choice, forbidden access point names,
 * driver installation scripts and their exit-code conditions. The constructor points the shared
 * Factory at a per-test folder that the services create when they persist, and Dispose removes it.
 * Fake<T> answers interface calls by method name, keeps event subscriptions so a test can raise
 * them, and can target one generic instantiation. RunLast and InlineTasks make SIM commands and
 * task-manager work run at once on the calling thread, so each test reads the outcome right after
 * the call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Helpers;
using DORLATO.Dashboard.Settings.UserScope;
using DORLATO.DashBoard.Core.EventArguments;
using Xunit;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;
using Factory = DORLATO.DashBoard.Core.Factory;
using MainConnectionType = DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType;
using SerializableTimeSpan = DORLATO.DashBoard.Core.BusinessEntities.SerializableTimeSpan;
using SwitchParams = DORLATO.DashBoard.Core.BusinessEntities.SwitchParams;

// The services persist through the paths of the shared factory, which tests may not change while
// others run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dashboard.Tests
{
    /// <summary>
    /// xUnit creates a new instance per test; with parallel runs disabled, the shared factory paths
    /// belong to one test at a time.
    /// </summary>
    public class LibraryServicesTests : IDisposable
    {
        /// <summary>
        /// The folder is not created here; the services create it when they first save, so Dispose
        /// checks that it exists.
        /// </summary>
        private readonly string _directory;

        public LibraryServicesTests()
        {
            _directory = Path.Combine(Path.GetTempPath(), "dashboard-library-" + Guid.NewGuid().ToString("N"));
            Factory.Instance.LocalUserConfigurationPath = _directory;
            Factory.Instance.AllUsersConfigurationPath = _directory;
            Factory.Instance.Lists = new ListsFactory();
            Factory.Instance.SpecificHelpers = new DORLATO.Dashboard.Helpers.Specific.SpecificHelpersFactory();
            var helpers = new Fake<IHelpersFactory>();
            helpers.On("CreateLockHelper", a => new LockHelper());
            // Only a lock helper is provided; tests that need more helpers replace
            // Factory.Instance.Helpers themselves.
            Factory.Instance.Helpers = helpers.Object;
        }

        public void Dispose()
        {
            if (Directory.Exists(_directory))
            {
                Directory.Delete(_directory, true);
            }
        }

        /// <summary>
        /// Stand-in for an interface: a call runs the handler given for its method name, or gives
        /// the default value (a generic method may be named with its type argument: "Create<Int32>");
        /// handlers added to events are kept so that the test can raise them.
        /// </summary>
        internal sealed class Fake<T> : RealProxy
        {
            private readonly Dictionary<string, Func<object[], object>> _calls = new Dictionary<string, Func<object[], object>>();
            private readonly Dictionary<string, Delegate> _events = new Dictionary<string, Delegate>();

            public Fake() : base(typeof(T)) { }

            public T Object { get { return (T)GetTransparentProxy(); } }

            public Fake<T> On(string method, Func<object[], object> handler) { _calls[method] = handler; return this; }

            /// <summary>
            /// All handlers added for the event are invoked with the proxy as sender; raising an
            /// event nobody subscribed to throws KeyNotFoundException.
            /// </summary>
            public void Raise(string name, EventArgs e) { ((Delegate)_events[name]).DynamicInvoke(Object, e); }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var method = (MethodInfo)call.MethodBase;
                object result = null;
                Func<object[], object> handler;
                Delegate existing;
                // A call to "add_X" combines the handler into the entry for X, so several
                // subscriptions to one event are all kept.
                if (method.Name.StartsWith("add_", StringComparison.Ordinal))
                {
                    _events.TryGetValue(method.Name.Substring(4), out existing);
                    _events[method.Name.Substring(4)] = Delegate.Combine(existing, (Delegate)call.Args[0]);
                }
                else if ((method.IsGenericMethod && _calls.TryGetValue(method.Name + "<" + method.GetGenericArguments()[0].Name + ">", out handler))
                         || _calls.TryGetValue(method.Name, out handler))
                {
                    result = handler(call.Args);
                }
                else if (method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                {
                    result = Activator.CreateInstance(method.ReturnType);
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private static object RunLast(object[] args)
        {
            // The work delegate is always the last argument; it runs at once with no arguments,
            // and an Action gives back null.
            return ((Delegate)args[args.Length - 1]).DynamicInvoke();
        }

        /// <summary>
        /// A ready SIM of the given identity: its commands run at once.
        /// </summary>
        private static Fake<ISimHelper> ReadySim(SimGeneralInfo info)
        {
            // IsReady is always true, and locked command sets run their delegate immediately on
            // the caller's thread.
            return new Fake<ISimHelper>()
                .On("get_IsReady", a => true)
                .On("get_CurrentInfo", a => info)
                .On("RunLockedCommandsSet", RunLast);
        }

        internal static ITaskManager InlineTasks()
        {
            return new Fake<ITaskManager>()
                .On("ExecuteBackground", a => RunLast(a) == null)
                .On("ExecuteOnce", a => RunLast(a) == null).Object;
        }

        private static SmsStoreService CreateStore(ISimHelper simHelper, SimRepositoriesService repositories, SmsStoreHelper helper)
        {
            // The store's background work runs inline; the operator configuration fake returns
            // only defaults.
            var store = new SmsStoreService { SimRepositoriesService = repositories, SimHelper = simHelper, SmsStoreHelper = helper, TaskManager = InlineTasks() };
            store.SetOperatorConfigurationService(new Fake<IOperatorConfigurationService>().Object);
            // Initialize comes after every dependency is set.
            store.Initialize();
            return store;
        }

        private static Sms NewSms(string sender, string text)
        {
            return new Sms { User = new SmsNumber { NumberType = SmsNumberType.AlphaNumeric, Number = sender }, Message = text };
        }

        [Fact]
        public void SentSmsMovesFromOutboxToSentOncePerPartAndIsSaved()
        {
            var info = new SimGeneralInfo { Identity = "89330000000000000001" };
            var sim = ReadySim(info);
            var parts = new List<string>();
            // Each part sent to the SIM is recorded as the text it carried.
            sim.On("SendPlainTextSms", a => { parts.Add(((Sms)a[0]).Message); return null; });
            var repositories = new SimRepositoriesService { SimHelper = sim.Object };
            repositories.Start();
            var helper = new SmsStoreHelper { SimHelper = sim.Object };
            var store = CreateStore(sim.Object, repositories, helper);

            // 150 + 2 + 16 = 168 characters, but each brace counts two septets, 170 in all.
            var sms = NewSms("Friend", new string('a', 150) + "{}" + new string('b', 16));
            store.SendSms(sms);

            // 170 septets go in parts of at most 153; '{' and '}' take two each and stay whole.
            Assert.Equal(new[] { new string('a', 150) + "{", "}" + new string('b', 16) }, parts.ToArray());
            Assert.Empty(repositories.Current.SmsStore.Outbox.SmsCollection);
            Assert.Equal(2, repositories.Current.SmsStore.Sent.SmsCollection.Single().SentParts);

            // A new repository service for the same SIM identity reads the saved Sent folder back.
            var reloaded = new SimRepositoriesService { SimHelper = sim.Object };
            reloaded.Start();
            Assert.Equal(sms.Message, reloaded.Current.SmsStore.Sent.SmsCollection.Single().Message);
        }

        [Fact]
        public void ReadMessagesAreStoredOnceAndOnlyNewOnesAreNotified()
        {
            var sim = ReadySim(new SimGeneralInfo { Identity = "SIM-A" });
            var containers = new List<SmsContainer>();
            // The fake returns the live list, so containers added later are seen by the next read.
            sim.On("ReadAllSms", a => containers);
            var repositories = new SimRepositoriesService { SimHelper = sim.Object };
            repositories.Start();
            // A task manager without handlers never runs work, so messages are read only through
            // RefreshImmediatly.
            var helper = new SmsStoreHelper { SimHelper = sim.Object, TaskManager = new Fake<ITaskManager>().Object };
            var store = CreateStore(sim.Object, repositories, helper);
            var unread = new List<int>();
            store.SmsNotification += (s, e) => unread.Add(e.Unread);
            helper.Start();

            containers.Add(new SmsContainer { Index = 1, Pdu = "01", State = SmsState.Unread, Sms = NewSms("Bank", "code 1234") });
            helper.RefreshImmediatly(false);
            // The second refresh reads the same container again; it is not stored twice and raises
            // no notification.
            helper.RefreshImmediatly(false);
            containers.Add(new SmsContainer { Index = 2, Pdu = "02", State = SmsState.Unread, Sms = NewSms("Bank", "code 5678") });
            helper.RefreshImmediatly(false);
            helper.Stop();

            // Two notifications, one per new message, each reporting Unread as 1; the inbox holds
            // both messages.
            Assert.Equal(new[] { 1, 1 }, unread.ToArray());
            Assert.Equal(2, repositories.Current.SmsStore.Inbox.SmsCollection.Count);
        }

        [Fact]
        public void DeletingTwiceRemovesTheSmsFromTheSimAndRestoreBringsItBack()
        {
            var sim = ReadySim(new SimGeneralInfo { Identity = "SIM-A" });
            var deleted = new List<int>();
            sim.On("DeleteSms", a => { deleted.Add((int)a[0]); return true; });
            var repositories = new SimRepositoriesService { SimHelper = sim.Object };
            repositories.Start();
            var store = CreateStore(sim.Object, repositories, new SmsStoreHelper { SimHelper = sim.Object });
            var inbox = repositories.Current.SmsStore.Inbox;
            var deletedGroup = repositories.Current.SmsStore.Deleted;
            var kept = NewSms("Shop", "offer");
            var removed = NewSms("Shop", "old offer");
            // Only removed has a container on the SIM, at index 7; kept exists only in the store.
            removed.Containers = new List<SmsContainer> { new SmsContainer { Index = 7, Sms = removed } };
            inbox.SmsCollection.Add(kept);
            inbox.SmsCollection.Add(removed);

            // The first delete from the inbox moves both messages to the Deleted group without
            // touching the SIM.
            store.DeleteSms(inbox, new[] { kept, removed });
            store.RestoreSms(new[] { kept });
            // Deleting from the Deleted group removes the message from the SIM by its container
            // index, so DeleteSms is called once with 7.
            store.DeleteSms(deletedGroup, new[] { removed });

            Assert.Equal(new[] { 7 }, deleted.ToArray());
            Assert.Same(kept, inbox.SmsCollection.Single());
            Assert.Empty(deletedGroup.SmsCollection);
        }

        [Fact]
        public void EachSimKeepsItsOwnRepository()
        {
            var info = new SimGeneralInfo { Identity = "SIM-A" };
            var sim = ReadySim(info);
            SimRepository given = null;
            // The repository handed to the SIM helper is captured to check which SIM's repository
            // is current.
            sim.On("set_CurrentRepository", a => { given = (SimRepository)a[0]; return null; });
            var repositories = new SimRepositoriesService { SimHelper = sim.Object };
            var store = CreateStore(sim.Object, repositories, new SmsStoreHelper { SimHelper = sim.Object });

            repositories.Start();
            store.AddDraft(NewSms("Friend", "draft of A"));
            repositories.Stop();
            // After the first start and stop for SIM-A, the setter has not been called.
            Assert.Null(given);
            // The fake returns this same info object, so changing Identity makes the next Start
            // see another SIM.
            info.Identity = "SIM-B";
            repositories.Start();
            Assert.Same(repositories.Current, given);
            // SIM-B gets its own empty repository: A's draft is not shown.
            Assert.Empty(repositories.Current.SmsStore.Draft.SmsCollection);
            repositories.Stop();
            info.Identity = "SIM-A";
            repositories.Start();

            // Starting again with SIM-A brings back the draft saved for it.
            Assert.Equal("draft of A", repositories.Current.SmsStore.Draft.SmsCollection.Single().Message);
        }

        [Fact]
        public void MobileUsageCountsWhatEachReadingAddsAndIsSaved()
        {
            var usage = new UsageService();
            usage.Initialize();
            var dongle = new CompositeDevice();
            var readings = new Queue<ConnectionStats>();
            var connector = new Fake<IDongleConnectionService>()
                .On("get_Dongle", a => dongle)
                .On("GetStats", a => readings.Dequeue());
            // Readings are taken from the queue, one per refresh.
            var stats = new ConnectionStatsService2 { DongleConnectionService = connector.Object };
            stats.SetUsageService(usage);
            stats.SetSimRepositoriesService(new Fake<ISimRepositoriesService>().Object);
            stats.SetWifiService(new Fake<IWifiService>().Object);
            stats.SetLanService(new Fake<ILanService>().Object);
            stats.Start();

            // A session read twice counts its growth once; a new session (handle) counts from zero.
            readings.Enqueue(new ConnectionStats { SessionHandle = 1, TotalBytesReceived = 1000 });
            readings.Enqueue(new ConnectionStats { SessionHandle = 1, TotalBytesReceived = 3000 });
            readings.Enqueue(new ConnectionStats { SessionHandle = 2, TotalBytesReceived = 500 });
            for (int i = 0; i < 3; i++)
            {
                // Three refreshes: session 1 adds 1000 and then 3000 - 1000 = 2000, session 2 adds
                // 500, 3500 in all.
                stats.RefreshImmediatly(false);
            }
            // Stopping the usage service saves the counts that the new instance reads back.
            usage.Stop();

            var reloaded = new UsageService();
            reloaded.Initialize();
            Assert.Equal(3500, reloaded.Usage.Local.Mobile.Stats.TotalBytesReceived);
            Assert.Equal(0, reloaded.Usage.Abroad.Mobile.Stats.TotalBytesReceived);
        }

        [Fact]
        public void SwitcherProposesWifiAboveTheThresholdAndStopsAfterTheRefusalsAllowed()
        {
            var minutes = new SerializableTimeSpan { TimeSpan = TimeSpan.FromMinutes(1) };
            // Threshold 50 and at most 2 pop-ups; one-minute intervals for every wait, with the
            // same rules for both switch directions.
            var rules = new SwitchParams { Threshold = 50, MaximumPopUp = 2, NoSwitch = minutes, PopUpAccepted = minutes, PopUpRejected = minutes };
            LibrarySettings.Default.Switch3GToWifi = rules;
            LibrarySettings.Default.SwitchWifiTo3G = rules;
            // The QoS fake reads this variable on each call, so the test can change it between
            // refreshes.
            double? qos = 40;
            var dongle = new Fake<IDongleService>().On("get_IsSimReady", a => true).On("get_CurrentDongle", a => new CompositeDevice());
            var main = new Fake<IMainConnectionService>().On("get_MainConnectionType", a => MainConnectionType.Mobile);
            var switcher = new ConnectionSwitcher
            {
                DongleService = dongle.Object,
                QosService = new Fake<IQosService>().On("CalculateQos", a => qos).Object,
                TaskManager = InlineTasks(),
                Mode = SwitcherMode.SemiAutomatic
            };
            switcher.SetMainConnectionService(main.Object);
            // A refused proposal may be made again at once.
            switcher.SetMinimalInterval(TimeSpan.Zero);
            var proposals = new List<SwitchType>();
            // Every proposal is recorded and refused by cancelling.
            switcher.Switching += (s, e) => { proposals.Add(e.Element); e.Cancel = true; };
            switcher.Start();

            switcher.RefreshImmediatly(false);
            // A QoS of 40 is below the threshold of 50, so nothing is proposed.
            Assert.Empty(proposals);
            qos = 80;
            switcher.RefreshImmediatly(false);
            switcher.RefreshImmediatly(false);

            Assert.Equal(new[] { SwitchType.ToWifi, SwitchType.ToWifi }, proposals.ToArray());
            // After the two allowed refusals, the switcher is no longer active.
            Assert.False(switcher.IsActive);
        }

        [Fact]
        public void MessagesUseSevenBitsUntilACharacterNeedsUcs2()
        {
            var helper = new SmsStoreHelper();
            // '€' takes two septets in the GSM 7-bit alphabet: 158 + 2 = 160 fits one part, while
            // 159 + 2 = 161 needs two.
            SmsLengthInfo single = helper.GetMessageInfo(new string('x', 158) + "€");
            SmsLengthInfo split = helper.GetMessageInfo(new string('x', 159) + "€");
            // 'ł' is outside the 7-bit alphabet, so UCS-2 is used; 71 characters exceed 70, and
            // split messages carry 67 characters per part, giving two parts.
            SmsLengthInfo ucs2 = helper.GetMessageInfo(new string('x', 70) + "ł");

            Assert.Equal(SmsEncoding.Default, single.Encoding);
            Assert.Equal(1, single.PartCount);
            Assert.Equal(2, split.PartCount);
            Assert.Equal(SmsEncoding.Ucs2, ucs2.Encoding);
            Assert.Equal(67, ucs2.MaxPartLength);
            Assert.Equal(2, ucs2.PartCount);
        }

        [Fact]
        public void OperatorsAreGroupedByCodeWithTheirStrongestStatus()
        {
            var gsm = new NetworkOperator { Code = 20801, Name = "Op", Status = DORLATO.DashBoard.Core.BusinessEntities.NetworkSelectionStatus.Available, CurrentTechnology = MobileAccessTechnology.GSM };
            var umts = new NetworkOperator { Code = 20801, Name = "Op 3G", Status = DORLATO.DashBoard.Core.BusinessEntities.NetworkSelectionStatus.Current, CurrentTechnology = MobileAccessTechnology.UMTS };
            var other = new NetworkOperator { Code = 20810, Name = "Other", Status = DORLATO.DashBoard.Core.BusinessEntities.NetworkSelectionStatus.Forbidden };

            // Operators are grouped by Code in the order of first appearance: 20801, then 20810.
            IList<NetworkOperator> grouped = SimHelper.GroupOperators(new[] { gsm, other, umts });

            Assert.Equal(new[] { 20801, 20810 }, grouped.Select(o => o.Code).ToArray());
            // The group takes the strongest status, Current over Available, and the name of the
            // operator that had it.
            Assert.Equal(DORLATO.DashBoard.Core.BusinessEntities.NetworkSelectionStatus.Current, grouped[0].Status);
            Assert.Equal("Op 3G", grouped[0].Name);
            // Each group lists the technologies of its members; the operator with no technology
            // set yields an empty list.
            Assert.Equal(new[] { MobileAccessTechnology.GSM, MobileAccessTechnology.UMTS }, grouped[0].Technologies.ToArray());
            Assert.Empty(grouped[1].Technologies);
        }

        [Fact]
        public void MainConnectionFollowsTheRouteOrderAndTheDongleRouter()
        {
            // The first flag gives Lan whatever the others are; with the second only, Wifi; the
            // second and third together give ONFI; the third without the second gives Mobile; none
            // gives None.
            Assert.Equal(MainConnectionType.Lan, MainConnectionService.Resolve(true, true, false, true));
            Assert.Equal(MainConnectionType.Wifi, MainConnectionService.Resolve(false, true, false, true));
            Assert.Equal(MainConnectionType.ONFI, MainConnectionService.Resolve(false, true, true, true));
            Assert.Equal(MainConnectionType.Mobile, MainConnectionService.Resolve(false, false, true, true));
            Assert.Equal(MainConnectionType.None, MainConnectionService.Resolve(false, false, false, false));
        }

        [Fact]
        public void ForbiddenAccessPointNamesFollowTheOperatorLists()
        {
            var ras = new Fake<IRasConfiguration>()
                .On("get_UnallowedApns", a => new DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection { "blocked.apn" })
                .On("get_KnownApns", a => new DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection { "internet" });
            var onlyKnown = false;
            ras.On("get_OnlyKnownApns", a => onlyKnown);
            var configuration = new Fake<IOperatorConfiguration>().On("get_RasConfiguration", a => ras.Object);
            var operators = new Fake<IOperatorConfigurationService>().On("get_Current", a => configuration.Object);
            var dongle = new DongleService();
            dongle.SetOperatorConfigurationService(operators.Object);

            // The unallowed list is matched regardless of case; an unlisted name passes while
            // only-known is off.
            Assert.True(dongle.IsUnallowedApn("BLOCKED.apn"));
            Assert.False(dongle.IsUnallowedApn("web"));
            onlyKnown = true;
            // With only-known on, any name not in the known list is refused, and known names match
            // regardless of case.
            Assert.True(dongle.IsUnallowedApn("web"));
            Assert.False(dongle.IsUnallowedApn("Internet"));
        }

        // --- Driver installation: the device's script found under the drivers folder, its
        // checks, then its steps, run through the admin process helper.

        private const string ScriptFormat = @"<Script xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
  <ProductIds><Id>1003</Id></ProductIds>
  <Platforms><Platform><Tests>{0}</Tests><Elements>{1}</Elements></Platform></Platforms>
</Script>";

        /// <summary>
        /// Directory of the most recent program started, set by the process fake.
        /// </summary>
        private string _launchedFrom;

        /// <summary>
        /// Writes an installation script built from the given checks and steps, installs a device
        /// through DevicesService, and returns the program names started in order. exitCode chooses
        /// each program's exit code by name; installed tells whether the last installation action
        /// was a success, recorded whether a fresh service sees the device as installed.
        /// </summary>
        private List<string> Install(string tests, string steps, Func<string, int> exitCode, out bool installed, out bool recorded)
        {
            string scripts = Path.Combine(_directory, "Drivers");
            // The folder is named E220 while the device product id is 1003, matching the script's
            // ProductIds entry.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(scripts, "12D1", "E220")).FullName, "Installation.xml"),
                              string.Format(ScriptFormat, tests, steps));
            var launched = new List<string>();
            // Replaces the shared helpers with those DevicesService needs, including the Int32
            // queue helper matched by its generic name.
            var helpers = new Fake<IHelpersFactory>()
                .On("CreateLockHelper", a => new LockHelper())
                .On("CreateFrameworkInfosHelper", a => new Fake<IFrameworkInfoHelper>().Object)
                .On("CreateAsynchronousHelper<Int32>", a => new Fake<IQueueHandlerHelper<int>>().Object);
            Factory.Instance.Helpers = helpers.Object;
            Factory.Instance.AdminHelpers = new Fake<IAdminHelpersFactory>().Object;
            // The process id is the 1-based position in launched, so GetProcessInfo maps it back
            // to the program name to pick the exit code.
            var process = new Fake<IProcessHelper>()
                .On("StartAdminProcess", a => { _launchedFrom = Path.GetDirectoryName((string)a[0]); launched.Add(Path.GetFileName((string)a[0])); return launched.Count; })
                .On("GetProcessInfo", a => new ProcessInfo { ProcessId = (int)a[0], ExitCode = exitCode(launched[(int)a[0] - 1]) });
            var device = new CompositeDevice { VendorId = "12D1", ProductId = "1003", DevicePath = @"USB\VID_12D1&PID_1003\1" };

            var service = new DevicesService { DriversPath = scripts };
            service.SetProcessHelper(process.Object);
            // Installation actions are read through to the end; the result depends only on the
            // last one.
            installed = service.Install(device, false).ToList().LastOrDefault() is SuccessInstallationAction;
            // A later run of the program reads the devices installed from the file.
            var later = new DevicesService { DriversPath = scripts };
            recorded = later.IsAlreadyInstalled(device, later.GetScript(device));
            return launched;
        }

        [Fact]
        public void DriverScriptRunsItsChecksThenItsStepsAndRecordsTheDevice()
        {
            bool installed, recorded;
            // check.exe exits with 3010, which is 0xBC2, a value in its "In" list, so the check
            // passes. Then ContinueOnReboot runs and IsRebootPending takes its Yes branch to
            // setup.exe.
            var launched = Install(
                @"<Action xsi:type=""Launch"" App=""check.exe""><Result><Condition Operator=""In"" Value=""0;0xBC2"" /></Result></Action>",
                @"<Action xsi:type=""ContinueOnReboot"" /><Action xsi:type=""IsRebootPending""><Yes xsi:type=""Launch"" App=""setup.exe"" /></Action>",
                app => app == "check.exe" ? 3010 : 0, out installed, out recorded);

            // The restart asked by ContinueOnReboot is seen by the next step.
            Assert.Equal(new[] { "check.exe", "setup.exe" }, launched);
            Assert.True(installed);
            Assert.True(recorded);
            // The programs are the script's, beside it.
            Assert.Equal(Path.Combine(_directory, "Drivers", "12D1", "E220"), _launchedFrom);
        }

        [Fact]
        public void FailedStepEndsTheInstallationAndTheDeviceIsNotRecorded()
        {
            bool installed, recorded;
            var launched = Install(string.Empty,
                @"<Action xsi:type=""Launch"" App=""extra.exe"" IsOptional=""true"" /><Action xsi:type=""Launch"" App=""setup.exe"" /><Action xsi:type=""Launch"" App=""never.exe"" />",
                app => 1, out installed, out recorded);

            // extra.exe fails but is optional, so setup.exe still runs; setup.exe fails, so
            // never.exe is not started.
            Assert.Equal(new[] { "extra.exe", "setup.exe" }, launched);
            Assert.False(installed);
            Assert.False(recorded);

            // A failed check runs none of the steps.
            launched = Install(@"<Action xsi:type=""Launch"" App=""check.exe"" />", @"<Action xsi:type=""Launch"" App=""setup.exe"" />",
                               app => 1, out installed, out recorded);
            // check.exe exits with 1 and has no Result condition; the check fails and setup.exe
            // never starts.
            Assert.Equal(new[] { "check.exe" }, launched);
            Assert.False(installed);
            Assert.False(recorded);

            // An optional step failing last leaves the installation done.
            Install(string.Empty, @"<Action xsi:type=""Launch"" App=""setup.exe"" /><Action xsi:type=""Launch"" App=""extra.exe"" IsOptional=""true"" />",
                    app => app == "extra.exe" ? 1 : 0, out installed, out recorded);
            // setup.exe succeeds and the optional extra.exe fails last; the installation still
            // counts as done and recorded.
            Assert.True(installed);
            Assert.True(recorded);
        }

        [Fact]
        public void ExitCodeConditionsReadListsHexadecimalAndNegation()
        {
            Func<InstallationConditionOperator, string, int, bool> meets = (op, value, code) =>
                InstallationSteps.Meets(code, new InstallationCondition { Operator = op, Value = value });

            // Values are split on ';' and trimmed, and hexadecimal is accepted: 0x10 is 16, so 16
            // is in the list.
            Assert.True(meets(InstallationConditionOperator.In, "1; 0x10", 16));
            Assert.False(meets(InstallationConditionOperator.In, "1;2", 3));
            // Not combined with Equal inverts the test: 5 is not 0, so it holds.
            Assert.True(meets(InstallationConditionOperator.Not | InstallationConditionOperator.Equal, "0", 5));
            // A value that is not a number never matches, even for code 0.
            Assert.False(meets(InstallationConditionOperator.Equal, "zero", 0));
            // With the None operator and no value, any exit code meets the condition.
            Assert.True(meets(InstallationConditionOperator.None, null, 42));
        }

        [Fact]
        public void WifiTrafficIsCountedFromTheFirstReadingAfterTheStart()
        {
            long received = 5000;
            var routing = new Fake<IRoutingHelper>().On("GetStats", a => new ConnectionStats { TotalBytesReceived = received });
            IAdapterStatsHelper stats = new LibraryFactory().CreateAdapterStatsHelper();
            stats.RoutingHelper = routing.Object;
            stats.Adapter = new DORLATO.DashBoard.Core.BusinessEntities.Adapter();
            stats.Start();

            // The reading at Start, 5000 bytes, is the baseline, so the first result is 0.
            Assert.Equal(0, stats.GetStats().TotalBytesReceived);
            received = 6500;
            // 6500 - 5000 = 1500 bytes counted since the start.
            Assert.Equal(1500, stats.GetStats().TotalBytesReceived);
        }

        [Fact]
        public void UsageCountStartsAgainOnItsDayOfTheMonth()
        {
            // Counted since that day a year ago: the day has come again.
            var usage = new DORLATO.Dashboard.Core.BusinessEntities.Usage.UsageStats();
            usage.Stats.CreationDateTime = DateTime.Today.AddYears(-1);
            usage.InitDay = DateTime.Today.Day;
            // Reading CreationDateTime gives today's date, so the count restarted.
            Assert.Equal(DateTime.Today, usage.Stats.CreationDateTime.Date);
        }
    }
}
