using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Library.Helpers;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.Dashboard.Settings.ApplicationScope;
using Xunit;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;
using Factory = DORLATO.DashBoard.Core.Factory;
using NetworkSelectionStatus = DORLATO.DashBoard.Core.BusinessEntities.NetworkSelectionStatus;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;

namespace Dashboard.Tests
{
    /// <summary>
    /// The Mobile Broadband, Gobi and ZTE plug-ins, loaded from out/app/Plugins/ by the plug-in
    /// service and chosen for a device as the SIM helper chooses, against their stand-ins.
    /// </summary>
    public class DevicePluginsTests
    {
        private const string MbnInterfaceId = "{8B2E3F10-5C4D-4E6A-9F01-000000000001}";
        private const string GobiDeviceName = "Gobi 2000 HS-USB Network Adapter 9225";

        public DevicePluginsTests()
        {
            PluginService plugins;
            using (new OperatorServicesTests())
            {
                plugins = OperatorServicesTests.Application.Get().Plugins;
            }

            string directory = Path.Combine(Path.GetTempPath(), "dashboard-devices");
            Directory.CreateDirectory(Path.Combine(directory, "Operators"));
            Factory.Instance.LocalUserConfigurationPath = directory;
            Factory.Instance.AllUsersConfigurationPath = directory;
            Factory.Instance.Lists = new ListsFactory();
            Factory.Instance.SpecificHelpers = new DORLATO.Dashboard.Helpers.Specific.SpecificHelpersFactory();
            // The client's helpers (Initializer.InitializeFactories).
            var helpers = new HelpersFactory();
            helpers.ThreadsHelper = helpers.CreateThreadsHelper();
            Factory.Instance.Helpers = helpers;
            // The SIM helpers' selector and listener, as LibraryFactory creates them, on the
            // plug-ins of out/app/Plugins/: the loader takes each assembly once for the process,
            // so they are those of the plug-in service that the operator tests start. The
            // dongle's connectors are the Library's.
            var library = new LibraryFactory();
            Factory.Instance.Library = new Fake<ILibraryFactory>()
                .On("CreateNdisService", a => library.CreateNdisService((INdisApiHelperFactory)a[0]))
                .On("CreateRasService", a => library.CreateRasService())
                .On("CreatePluginsListener", a =>
                {
                    var listener = new PluginsListener<IATSimHelper>();
                    listener.SetPluginsService(plugins);
                    return listener;
                })
                .On("CreatePluginsSelector", a =>
                {
                    var selector = new PluginsSelector<CompositeDevice, IATSimHelper>();
                    selector.SetGroupName(PluginsGroups.Default.SimHelpers);
                    return selector;
                })
                .Object;
        }

        // --- Jobs -----------------------------------------------------------------------------

        [Fact]
        public void MobileBroadbandDataConnectsOnceAndDisconnects()
        {
            var sim = new SimHelper { Selector = Selector() };
            // The SIM is brought up in the background, as the client's task manager does: after
            // the connectors, whose NDIS helper selects the device's interface.
            var background = new Queue<Delegate>();
            var simService = new SimService { SimHelper = sim, TaskManager = new Fake<ITaskManager>().On("ExecuteBackground", a => { background.Enqueue((Delegate)a[0]); return true; }).Object };
            simService.PasswordNeeded += (s, e) => e.Password = "1234";
            DongleService dongles = CreateDongleService(simService);
            try
            {
                dongles.SetDongle(MbnDevice(), true);
                MbnStandIn("Reset");
                while (background.Count > 0)
                {
                    background.Dequeue().DynamicInvoke();
                }
                Assert.Equal("Mobile Broadband API", ((IService)sim.ATCommandsHelper).FriendlyName);
                ConnectAndDisconnect(sim, dongles, errors =>
                {
                    // The device is told to connect again; it stays connected.
                    Assert.Equal(ActionStatus.Success, dongles.ConnectAsync());
                    Assert.Empty(errors);
                });
            }
            finally
            {
                dongles.SetDongle(null, true);
            }
        }

        [Fact]
        public void MobileBroadbandWrongPinCostsATryAndTheRightOneUnlocksTheSim()
        {
            var sim = new SimHelper { Selector = Selector() };
            CompositeDevice device = MbnDevice();
            sim.CompositeDevice = device;
            MbnStandIn("Reset");
            INdisApiHelper data = StartData(sim.ATCommandsHelper, device);
            var pins = new Queue<string>(new[] { "0000", "1234" });
            var remaining = new List<int>();
            sim.PasswordNeeded += (s, e) => e.Password = pins.Count > 0 ? pins.Dequeue() : null;
            sim.PasswordFailed += (s, e) => remaining.Add(sim.GetPinState().Remaining);

            Assert.True(sim.EnterPinIfNeeded().IsEntred);
            Assert.Equal(new[] { 2 }, remaining);
            PinInfo state = sim.GetPinState();
            Assert.Equal(SimLockState.Ready, state.State);
            Assert.Equal(3, state.Remaining);
            data.Stop();
        }

        [Fact]
        public void MobileBroadbandNetworksAreListedAndOneIsSelected()
        {
            var sim = new SimHelper { Selector = Selector() };
            CompositeDevice device = MbnDevice();
            sim.CompositeDevice = device;
            MbnStandIn("Reset");
            INdisApiHelper data = StartData(sim.ATCommandsHelper, device);
            IATNetworksHelper networks = sim.ATCommandsHelper.NetworksHelper;

            IList<NetworkOperator> operators = networks.GetNetworksOperators();
            Assert.Equal(new[] { 20801, 20810, 20820 }, operators.Select(o => o.Code));
            Assert.Equal(new[] { "Home Network", "Other Network", "Barred Network" }, operators.Select(o => o.Name));
            Assert.Equal(NetworkSelectionStatus.Current, operators[0].Status);
            Assert.Equal(MobileAccessTechnology.HSPA, operators[0].CurrentTechnology);
            Assert.Equal(18u, networks.GetSignalQuality());

            networks.SetManualOperator(operators[1]);
            string lac, cell;
            Assert.Equal(RegistrationState.Roaming, networks.GetRegistrationInfo(out lac, out cell));
            Assert.Equal("Other Network", networks.GetNetworkName());
            Assert.Equal(SwitcherMode.Manual, networks.GetNetworkInfo().Mode);

            // A barred network is refused: the device stays where it is.
            networks.SetManualOperator(operators[2]);
            Assert.Equal("Other Network", networks.GetNetworkName());
            Assert.True(networks.Register());
            Assert.Equal("Home Network", networks.GetNetworkName());
            data.Stop();
        }

        [Fact]
        public void MobileBroadbandMessagesAreSentListedAndDeleted()
        {
            var sim = new SimHelper { Selector = Selector() };
            CompositeDevice device = MbnDevice();
            sim.CompositeDevice = device;
            MbnStandIn("Reset");
            // The device's data connection is set up first, as when it arrives; it selects the
            // interface that the messages go through.
            INdisApiHelper data = StartData(sim.ATCommandsHelper, device);
            Assert.True(sim.InitializeMessagesStore());

            const string pdu = "0011000B916407281553F80000AA0AE8329BFD4697D9EC37";
            sim.SendPduSms(pdu, 23);
            SmsContainer sent = Assert.Single(sim.ReadAllSms());
            Assert.Equal(pdu, sent.Pdu);
            Assert.Equal(SmsState.Sent, sent.State);
            Assert.Equal(pdu, sim.ReadSms(sent.Index).Pdu);

            Assert.True(sim.DeleteSms(sent.Index));
            Assert.Empty(sim.ReadAllSms());
            // A message that is gone is not deleted twice.
            Assert.False(sim.DeleteSms(sent.Index));
            data.Stop();
        }

        [Fact]
        public void Gobi2000DataConnectsOnceAndDisconnects()
        {
            WithModem(GobiDevice(), (sim, failure, dongles) => ConnectAndDisconnect(sim, dongles, errors =>
            {
                // The API has no effect on a session already up, and says so.
                Assert.Equal(ActionStatus.Failure, dongles.ConnectAsync());
                Assert.Equal(1026u, Assert.Single(errors).ErrorCode);
            }));
        }

        [Fact]
        public void Gobi2000NetworkAndSignalComeFromTheApi()
        {
            var sim = new SimHelper { Selector = Selector() };
            sim.CompositeDevice = GobiDevice();
            ((IService)sim.ATCommandsHelper).Start();
            IATNetworksHelper networks = sim.ATCommandsHelper.NetworksHelper;
            string lac, cell;
            Assert.Equal(RegistrationState.Registred, networks.GetRegistrationInfo(out lac, out cell));
            Assert.Equal("Home Network", networks.GetNetworkName());
            // -67 dBm on the AT+CSQ scale.
            Assert.Equal(23u, networks.GetSignalQuality());
        }

        [Fact]
        public void Gobi2000WrongPinCostsATryThroughItsAtPortAndTheRightOneUnlocksTheSim()
        {
            WithModem(GobiDevice(), (sim, failure, dongles) =>
            {
                Assert.Equal("Gobi2KATSimHelper", ((IService)sim.ATCommandsHelper).FriendlyName);
                Assert.Contains("SIM PIN,2,3", failure);
                Assert.Equal(SimLockState.Ready, sim.GetPinState().State);
                // The ICCID comes from the Gobi API, not from the AT port.
                Assert.Equal("8900100000000000002", sim.CurrentInfo.Iccid);
            });
        }

        [Fact]
        public void Gobi2000MessageSentToItsOwnNumberIsListed()
        {
            WithModem(GobiDevice(), (sim, failure, dongles) =>
            {
                var store = new SmsStoreHelper { SimHelper = sim };
                // Sent to the modem's own number, it comes back as a received message.
                Assert.Equal(SmsSentResult.Sent, store.SendSms(new Sms { User = new SmsNumber { Number = "+33612345678" }, Message = "hello" }));
                Assert.Equal("hello", Assert.Single(sim.ReadAllSms()).Sms.Message);
            });
        }

        [Fact]
        public void ZteWrongPinCostsATryCountedByTheVendorCommand()
        {
            WithModem(ZteDevice(), (sim, failure, dongles) =>
            {
                Assert.StartsWith("ZTE MF", ((IService)sim.ATCommandsHelper).FriendlyName);
                Assert.StartsWith("2 ", failure);
                PinInfo state = sim.GetPinState();
                Assert.Equal(SimLockState.Ready, state.State);
                Assert.Equal(3, state.Remaining);
            });
        }

        [Fact]
        public void ZteDataConnectsOnceAndDisconnects()
        {
            WithModem(ZteDevice(), (sim, failure, dongles) => ConnectAndDisconnect(sim, dongles, errors =>
            {
                // The server reports a connect while connected as connected again.
                Assert.Equal(ActionStatus.Done, dongles.ConnectAsync());
                Assert.Empty(errors);
            }));
        }

        // --- Helpers --------------------------------------------------------------------------

        /// <summary>
        /// The data path a dongle connection takes: the helper's factory makes the NDIS API helper
        /// for the device's network card, which is started with the connection properties.
        /// </summary>
        private static INdisApiHelper StartData(IATSimHelper helper, CompositeDevice device)
        {
            INdisApiHelper data = helper.NdisApiHelperFactory.CreateNdisApiHelper(device.FirstNetworkCard, device.FirstNetworkAdapter);
            data.ConnectionProperties = new RasProperties { AccessPointName = "internet" };
            data.Start();
            return data;
        }

        /// <summary>
        /// The dongle service, its device set, connects through its NDIS connector, runs the
        /// check of a second connect (given the connection errors reported so far; the state
        /// stays connected), and disconnects.
        /// </summary>
        private static void ConnectAndDisconnect(SimHelper sim, DongleService dongles, Action<List<MobileConnectionException>> whileConnected)
        {
            var errors = new List<MobileConnectionException>();
            dongles.ConnectionErrorOccured += (s, e) => errors.Add(e.Element);
            Assert.True(dongles.IsSimReady);
            Assert.Equal(MobileConnectionType.Ndis, dongles.CurrentConnector.ConnectionType);
            sim.SimContext.AccessPointNameToUse = "internet";
            dongles.UpdateConnectionProperties(new RasProperties { AccessPointName = "internet" }, false);
            try
            {
                Assert.Equal(ActionStatus.Success, dongles.ConnectSync());
                Assert.Equal(ConnectionState.Connected, dongles.GetConnectionState());
                whileConnected(errors);
                Assert.Equal(ConnectionState.Connected, dongles.GetConnectionState());

                Assert.Equal(ActionStatus.Success, dongles.DisconnectSync());
                Assert.Equal(ConnectionState.Unconnected, dongles.GetConnectionState());
            }
            finally
            {
                dongles.TryDisconnect();
            }
        }

        /// <summary>
        /// Brings the device up through the SIM service with its AT port on the modem stand-in
        /// (stubs/atmodem), giving a wrong PIN then the right one; the check gets the tries left
        /// after the failure, as the helper counts them and as the modem does, and the dongle
        /// service that set the device.
        /// </summary>
        private static void WithModem(CompositeDevice device, Action<SimHelper, string, DongleService> check)
        {
            using (Process modem = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "atmodem.py") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            }))
            {
                string port = modem.StandardOutput.ReadLine();
                device.Devices.Add(new DeviceInfo { Id = port, RegValue = port, Type = DeviceType.BetType3 });
                var sim = new SimHelper { Selector = Selector() };
                var simService = new SimService { SimHelper = sim };
                DongleService dongles = CreateDongleService(simService);
                var pins = new Queue<string>(new[] { "0000", "1234" });
                var failures = new List<string>();
                simService.PasswordNeeded += (s, e) => e.Password = pins.Count > 0 ? pins.Dequeue() : null;
                simService.PasswordFailed += (s, e) => failures.Add(sim.GetPinState().Remaining + " " + sim.ExecuteSimpleCommand("AT+CPINR"));
                try
                {
                    sim.CompositeDevice = device;
                    // Started as its plug-in starts it (the Gobi helper opens the device then).
                    ((IService)sim.ATCommandsHelper).Start();
                    dongles.SetDongle(device, true);
                    Assert.True(simService.IsSimReady);
                    check(sim, Assert.Single(failures), dongles);
                }
                finally
                {
                    dongles.SetDongle(null, true);
                    // The ZTE server host's finalizer waits for its STA thread, which is gone
                    // when the test host unloads; it would hang the unload.
                    Assembly zte = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "DORLATO.Dashboard.Plugins.Mobile.Zte");
                    object host = zte == null ? null : zte.GetType("DORLATO.NdisConnectionService").GetField("s_serverManager", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    if (host != null)
                    {
                        GC.SuppressFinalize(host);
                    }
                    modem.StandardInput.Close();
                    if (!modem.WaitForExit(5000))
                    {
                        modem.Kill();
                    }
                }
            }
        }

        /// <summary>
        /// The dongle service on the SIM service, with the NDIS connector allowed; the operator's
        /// configuration is not loaded (no dial-up entry).
        /// </summary>
        private static DongleService CreateDongleService(SimService simService)
        {
            var dongles = new DongleService { SimService = simService, AllowNdis = true };
            dongles.SetOperatorConfigurationService(new Fake<IOperatorConfigurationService>().Object);
            return dongles;
        }

        private static ISelector<CompositeDevice, IATSimHelper> Selector()
        {
            ISelector<CompositeDevice, IATSimHelper> selector = Factory.Instance.Library.CreatePluginsSelector<CompositeDevice, IATSimHelper>(PluginsGroups.Default.SimHelpers);
            selector.Initialize();
            return selector;
        }

        /// <summary>
        /// A Mobile Broadband modem: its network adapter is the stand-in's interface.
        /// </summary>
        private static CompositeDevice MbnDevice()
        {
            var device = new CompositeDevice { VendorId = "1199" };
            device.Devices.Add(new DeviceInfo { Id = "MBN0", Type = DeviceType.NetworkCard, FriendlyName = "Mobile Broadband Adapter" });
            device.NetworkAdapters.Add(new Adapter { Name = new Guid(MbnInterfaceId) });
            return device;
        }

        private static CompositeDevice GobiDevice()
        {
            var device = new CompositeDevice { VendorId = "05C6" };
            device.Devices.Add(new DeviceInfo { Id = "GOBI0", Type = DeviceType.NetworkCard, FriendlyName = GobiDeviceName });
            device.NetworkAdapters.Add(new Adapter { Name = new Guid("00000000-0000-0000-0000-0000000000C6") });
            return device;
        }

        private static CompositeDevice ZteDevice()
        {
            var device = new CompositeDevice { VendorId = "19D2" };
            device.Devices.Add(new DeviceInfo { Id = "ZTE0", Type = DeviceType.Modem, FriendlyName = "ZTE Proprietary USB Modem" });
            device.Devices.Add(new DeviceInfo { Id = "ZTE1", Type = DeviceType.NetworkCard, FriendlyName = "ZTE Wireless Ethernet Adapter" });
            return device;
        }

        /// <summary>
        /// Calls a static member of the Mobile Broadband stand-in, in the copy the plug-in uses.
        /// </summary>
        private static void MbnStandIn(string method)
        {
            Assembly stub = AppDomain.CurrentDomain.GetAssemblies().Last(a => a.GetName().Name == "Interop.MbnApi");
            stub.GetType("MbnApi.MbnStandIn").GetMethod(method).Invoke(null, null);
        }

        /// <summary>
        /// Stand-in for an interface: a call runs the handler given for its method name, or gives
        /// the default value of its type.
        /// </summary>
        private sealed class Fake<T> : RealProxy
        {
            private readonly Dictionary<string, Func<object[], object>> _calls = new Dictionary<string, Func<object[], object>>();

            public Fake() : base(typeof(T)) { }

            public T Object { get { return (T)GetTransparentProxy(); } }

            public Fake<T> On(string method, Func<object[], object> handler) { _calls[method] = handler; return this; }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var method = (MethodInfo)call.MethodBase;
                Func<object[], object> handler;
                object result = _calls.TryGetValue(method.Name, out handler) ? handler(call.Args)
                    : method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
