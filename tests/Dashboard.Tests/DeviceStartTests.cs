using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.CodeDom.Compiler;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using DORLATO.Dashboard.Client;
using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.EventArguments;
using Microsoft.CSharp;
using Xunit;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;

namespace Dashboard.Tests
{
    /// <summary>
    /// Each device family from the client's start (ClientStart; PresentationCore's render mode and
    /// frame rate, PresentationFramework's Application.Current and UserControl swapped), in a
    /// test process of its own: under Mono the plug-ins and operator configurations, loaded from
    /// their bytes, load in one application domain of a process only, and the other tests load
    /// them in theirs. The device arrives through DongleService.SetDongle as the devices-list
    /// handler gives it, once the plug-in service has loaded the family's plug-in, and the SIM,
    /// the connection and the messages are used through the SIM, dongle and SMS store services as
    /// the screens use them, against the family's stand-in; the generic modem is the support tab's
    /// simulated device, built from the settings and the client's resources.
    /// </summary>
    public class DeviceStartTests
    {
        [Fact]
        public void GenericModemFromTheStart()
        {
            ClientStart.InProcess(typeof(DeviceStartTests), "GenericModem");
        }

        [Fact]
        public void Gobi2000FromTheStart()
        {
            ClientStart.InProcess(typeof(DeviceStartTests), "Gobi2000");
        }

        [Fact]
        public void ZteFromTheStart()
        {
            ClientStart.InProcess(typeof(DeviceStartTests), "Zte");
        }

        [Fact]
        public void MobileBroadbandFromTheStart()
        {
            ClientStart.InProcess(typeof(DeviceStartTests), "MobileBroadband");
        }

        [Fact]
        public void WebTrotterFromTheStart()
        {
            ClientStart.InProcess(typeof(DeviceStartTests), "WebTrotter");
        }

        [Fact]
        public void GenericModemMovedToAnotherPortFromTheStart()
        {
            ClientStart.InProcess(typeof(DeviceStartTests), "GenericModemMoved");
        }

        private static void GenericModem()
        {
            // The support tab's simulated device: its settings name the modem stand-in's port, and
            // SimulatedDeviceHelper builds the device from them and the client's resources for
            // the devices service, which lists it.
            WithModem(port => services =>
            {
                UserSettings settings = Root.SettingsHelper.Settings;
                settings.ModemFriendlyName = "Simulated modem";
                settings.InteractivePort = port;
                settings.IsSimulatedDevice = true;
            }, "GenericATSimHelperPlugin", CpinrTries);
        }

        /// <summary>
        /// The support tab points the simulated device at the port of another modem (its
        /// SetComPorts_Click writes the settings): the device is taken again on that port, and
        /// its SIM answers from that modem.
        /// </summary>
        private static void GenericModemMoved()
        {
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "atmodem.py");
            using (Process first = Start(script, " --no-pin --imsi 208011234567891"))
            using (Process second = Start(script, " --no-pin --imsi 208011234567892"))
            {
                IServices services = ClientStart.Start();
                try
                {
                    ISimHelper sim = services.DongleService.SimService.SimHelper;
                    UserSettings settings = Root.SettingsHelper.Settings;
                    settings.ModemFriendlyName = "Simulated modem";
                    settings.InteractivePort = first.StandardOutput.ReadLine();
                    settings.IsSimulatedDevice = true;
                    Assert.True(ClientStart.WaitFor(() => services.DongleService.IsSimReady && sim.CurrentInfo.Imsi == "208011234567891"));
                    settings.InteractivePort = second.StandardOutput.ReadLine();
                    Assert.True(ClientStart.WaitFor(() => services.DongleService.IsSimReady && sim.CurrentInfo.Imsi == "208011234567892"));
                }
                finally
                {
                    services.DongleService.SetDongle(null, true);
                    services.Stop();
                    first.Kill();
                    second.Kill();
                }
            }
        }

        private static void Gobi2000()
        {
            WithModem(port =>
            {
                var device = new CompositeDevice { VendorId = "05C6" };
                device.Devices.Add(new DeviceInfo { Id = "GOBI0", Type = DeviceType.NetworkCard, FriendlyName = "Gobi 2000 HS-USB Network Adapter 9225" });
                device.Devices.Add(new DeviceInfo { Id = port, RegValue = port, Type = DeviceType.BetType3 });
                device.NetworkAdapters.Add(new Adapter { Name = new Guid("00000000-0000-0000-0000-0000000000C6") });
                return Plug(device);
            }, "Gobi2KATSimHelperPlugin", CpinrTries);
        }

        private static void Zte()
        {
            WithModem(port =>
            {
                var device = new CompositeDevice { VendorId = "19D2" };
                device.Devices.Add(new DeviceInfo { Id = "ZTE0", Type = DeviceType.Modem, FriendlyName = "ZTE Proprietary USB Modem" });
                device.Devices.Add(new DeviceInfo { Id = "ZTE1", Type = DeviceType.NetworkCard, FriendlyName = "ZTE Wireless Ethernet Adapter" });
                device.Devices.Add(new DeviceInfo { Id = port, RegValue = port, Type = DeviceType.BetType3 });
                return Plug(device);
            }, "ZteATSimHelperPlugin", null);
            // The ZTE server host's finalizer waits for its STA thread, which is gone when the
            // test host ends; it would hang there.
            Assembly zte = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "DORLATO.Dashboard.Plugins.Mobile.Zte");
            object host = zte.GetType("DORLATO.NdisConnectionService").GetField("s_serverManager", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            if (host != null)
            {
                GC.SuppressFinalize(host);
            }
        }

        private static void MobileBroadband()
        {
            // The device's network adapter is the stand-in's Mobile Broadband interface; the
            // stand-in keeps a message sent among the sent ones.
            var device = new CompositeDevice { VendorId = "1199" };
            device.Devices.Add(new DeviceInfo { Id = "MBN0", Type = DeviceType.NetworkCard, FriendlyName = "Mobile Broadband Adapter" });
            device.NetworkAdapters.Add(new Adapter { Name = new Guid("{8B2E3F10-5C4D-4E6A-9F01-000000000001}") });
            Run(Plug(device), "BroadbandATSimHelperPlugin", null, "+33612345678", false);
        }

        private static void WebTrotter()
        {
            // The router on a loopback address of this process's own (runs at the same time on
            // the machine do not meet on its fixed port), found as the first address of the
            // adapter's subnet.
            int host = 2 * (10 + Process.GetCurrentProcess().Id % 100);
            using (Process router = Start(Path.Combine(FindRepositoryRoot(), "stubs", "webtrotter", "webtrotter.py"), " --host 127.0.0." + (host + 1)))
            {
                try
                {
                    Assert.Equal("ready", router.StandardOutput.ReadLine());
                    var device = new CompositeDevice { VendorId = "12D1", ProductId = "1F01", DevicePath = "USB\\VID_12D1&PID_1F01\\WEBTROTTER" };
                    device.Devices.Add(new DeviceInfo { Type = DeviceType.NetworkCard, Description = "WebTrotter" });
                    device.NetworkAdapters.Add(new Adapter { Ip = BitConverter.ToInt32(IPAddress.Parse("127.0.0." + host).GetAddressBytes(), 0), IpMask = BitConverter.ToInt32(IPAddress.Parse("255.255.255.254").GetAddressBytes(), 0) });
                    Run(Plug(device), "WebTrotterNetworkPortATSimHelperPlugin", null, "+33600000001", true);
                }
                finally
                {
                    router.Kill();
                    router.WaitForExit();
                }
            }
        }

        /// <summary>
        /// The device arrives through DongleService.SetDongle, as the devices-list handler gives it.
        /// </summary>
        private static Action<IServices> Plug(CompositeDevice device)
        {
            return services => services.DongleService.SetDongle(device, false);
        }

        /// <summary>
        /// The family's device with its AT port on the modem stand-in (stubs/atmodem).
        /// </summary>
        private static void WithModem(Func<string, Action<IServices>> plugIn, string plugin, Func<ISimHelper, int> triesLeft)
        {
            using (Process modem = Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "atmodem.py"), string.Empty))
            {
                try
                {
                    Run(plugIn(modem.StandardOutput.ReadLine()), plugin, triesLeft, "+33612345678", true);
                }
                finally
                {
                    modem.StandardInput.Close();
                    if (!modem.WaitForExit(5000))
                    {
                        modem.Kill();
                    }
                }
            }
        }

        /// <summary>
        /// The client starts; the device arrives; a wrong PIN costs a try (the tries left after it
        /// as the PIN prompt gives them, or as triesLeft reads them) and the prompt comes again,
        /// the right one makes the SIM ready, its PIN read as on, then turned off; the dongle
        /// connects and disconnects; a message to the device's own number is sent through the
        /// SIM's own centre and, where the stand-in delivers it (loopsBack), listed in the inbox
        /// (the router's only at the store's next refresh).
        /// </summary>
        private static void Run(Action<IServices> plugIn, string plugin, Func<ISimHelper, int> triesLeft, string ownNumber, bool loopsBack)
        {
            IServices services = ClientStart.Start();
            ISimService sim = services.DongleService.SimService;
            ISmsStoreService store = sim.SmsStoreService;
            var pins = new Queue<string>(new[] { "0000", "1234" });
            var prompts = new List<string>();
            var failures = new List<int>();
            var ready = new ManualResetEvent(false);
            var done = new ManualResetEvent(false);
            var unsent = new List<Sms>();
            EventHandler<PasswordNeededEventArgs> needed = (s, e) =>
            {
                prompts.Add(e.Info.Remaining + "/" + e.Info.Total);
                e.Password = pins.Count > 0 ? pins.Dequeue() : null;
            };
            EventHandler<PasswordNeededEventArgs> failed = (s, e) => failures.Add(triesLeft == null ? -1 : triesLeft(sim.SimHelper));
            EventHandler simReady = (s, e) => ready.Set();
            EventHandler<ElementEventArgs<Sms>> smsDone = (s, e) => done.Set();
            EventHandler<ElementEventArgs<Sms>> smsUnsent = (s, e) => unsent.Add(e.Element);
            sim.PasswordNeeded += needed;
            sim.PasswordFailed += failed;
            sim.SimReady += simReady;
            store.UnsentSms += smsUnsent;
            if (loopsBack)
            {
                store.ReceivedSms += smsDone;
            }
            else
            {
                store.SentSms += smsDone;
            }
            try
            {
                // The plug-in service loads the plug-ins in the background from the start; the
                // device is plugged in once its family's plug-in is there.
                for (int i = 0; i < 300 && !HasPlugin(services, plugin); i++)
                {
                    Thread.Sleep(100);
                }
                plugIn(services);
                Assert.True(ready.WaitOne(TimeSpan.FromSeconds(30)), "SimReady");
                Assert.Equal(triesLeft == null ? -1 : 2, Assert.Single(failures));
                if (triesLeft == null)
                {
                    Assert.Equal(new[] { "3/3", "2/3" }, prompts);
                }

                // The PIN is on, as the SIM asked for it; the settings screen's switch turns it off.
                ISimHelper simHelper = sim.SimHelper;
                Assert.True(simHelper.SimContext.IsPinEnabled, "IsPinEnabled");
                Assert.True(simHelper.SetPinActivation(!simHelper.SimContext.IsPinEnabled, "1234"));
                Assert.False(simHelper.ATCommandsHelper.PinHelper.GetPinActivation());
                if (plugin == "GenericATSimHelperPlugin")
                {
                    // A contact with an international number, added as the contacts screen adds
                    // it, reads back from the SIM as that international number.
                    IPhoneContactsService book = sim.PhoneContactsService;
                    Assert.True(ClientStart.WaitFor(() => book.IsReady), "contacts");
                    Assert.True(book.Add(new PhoneContact { Name = "Alice", Number = "+33611111111" }));
                    var memory = new PhonebookMemory { Name = simHelper.GetPrincipalMemoryName() };
                    simHelper.SelectMemory(memory);
                    PhoneContact read = Assert.Single(simHelper.GetContacts(memory));
                    Assert.Equal("33611111111,145", read.Number + "," + read.Type);
                }

                IDongleService dongles = services.DongleService;
                // The access point name, as the client's settings give it (AccessPointNameHelper).
                sim.SimHelper.SimContext.AccessPointNameToUse = "internet";
                var errors = new List<string>();
                dongles.ConnectionErrorOccured += (s, e) => errors.Add(e.Element.ToString());
                ActionStatus connected = dongles.ConnectSync();
                Assert.True(connected == ActionStatus.Success, connected + " " + string.Join(" ", errors));
                Assert.Equal(ConnectionState.Connected, dongles.GetConnectionState());
                Assert.Equal(ActionStatus.Success, dongles.DisconnectSync());
                Assert.Equal(ConnectionState.Unconnected, dongles.GetConnectionState());

                store.SendSms(new Sms { User = new SmsNumber { Number = ownNumber }, Message = "hello" });
                Assert.True(done.WaitOne(TimeSpan.FromSeconds(45)), loopsBack ? "ReceivedSms" : "SentSms");
                Assert.Empty(unsent);
                SmsStore boxes = sim.SimRepositoriesService.Current.SmsStore;
                Assert.Contains("hello", (loopsBack ? boxes.Inbox : boxes.Sent).SmsCollection.Select(m => m.Message));
            }
            finally
            {
                services.DongleService.SetDongle(null, true);
                services.Stop();
            }
        }

        /// <summary>
        /// The tries left as the stand-in modem tells them (AT+CPINR), for the helpers whose
        /// standard commands tell none.
        /// </summary>
        private static int CpinrTries(ISimHelper helper)
        {
            return int.Parse(Regex.Match(helper.ExecuteSimpleCommand("AT+CPINR"), "SIM PIN,(\\d)").Groups[1].Value);
        }

        internal static bool HasPlugin(IServices services, string name)
        {
            bool found = false;
            services.PluginsHandler.DoForEachPlugin(p => found |= p.GetType().Name == name);
            return found;
        }

        private static Process Start(string script, string arguments)
        {
            return Process.Start(new ProcessStartInfo("python3", "\"" + script + "\"" + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
        }

        private static string FindRepositoryRoot()
        {
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(directory.FullName, "Dashboard.sln")))
            {
                directory = directory.Parent;
            }
            return directory.FullName;
        }
    }
}
