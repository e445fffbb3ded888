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
    /// The Mobile Broadband and Gobi plug-ins' networks and message store, loaded from
    /// out/app/Plugins/ by the plug-in service and chosen for a device as the SIM helper chooses,
    /// against their stand-ins (their PIN, connection and messages from the client's start are in
    /// DeviceStartTests).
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
            // so they are those of the plug-in service that the operator tests start.
            Factory.Instance.Library = new Fake<ILibraryFactory>()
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
