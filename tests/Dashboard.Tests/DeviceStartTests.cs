using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using Xunit;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;

namespace Dashboard.Tests
{
    /// <summary>
    /// Each device family from the client's start (ClientStart): the device arrives through
    /// DongleService.SetDongle as the devices-list handler gives it, and the SIM, the connection
    /// and the messages are used through the SIM, dongle and SMS store services as the screens use
    /// them, against the family's stand-in.
    /// </summary>
    public class DeviceStartTests
    {
        private const string OwnNumber = "+33612345678";

        [Fact]
        public void GenericModemFromTheStart()
        {
            ClientStart.InDomain(GenericModem);
        }

        private static void GenericModem()
        {
            using (Process modem = StartModem())
            {
                string port = modem.StandardOutput.ReadLine();
                IServices services = ClientStart.Start();
                // The simulated device of the user settings, as the client's SimulatedDeviceHelper builds it.
                var device = new CompositeDevice { Id = 1, VendorId = "SIMULATED", IsVirtual = true };
                device.Devices.Add(new DeviceInfo { Id = "Simulated modem", Parent = 1, FriendlyName = "Simulated modem", RegValue = "Simulated modem", Type = DeviceType.BetType1 });
                device.Devices.Add(new DeviceInfo { Id = port, Parent = 1, RegValue = port, Type = DeviceType.BetType3 });
                device.Validate();
                try
                {
                    // The standard commands tell no tries left: the stand-in's AT+CPINR is asked.
                    UseDevice(services, "GenericATSimHelperPlugin", device, h => int.Parse(Regex.Match(h.ExecuteSimpleCommand("AT+CPINR"), "SIM PIN,(\\d)").Groups[1].Value), true);
                }
                catch (Exception e)
                {
                    // xunit's exceptions do not cross the domain: their text does.
                    throw new InvalidOperationException(e.ToString());
                }
                finally
                {
                    services.DongleService.SetDongle(null, true);
                    services.Stop();
                    modem.StandardInput.Close();
                }
            }
        }

        /// <summary>
        /// The device arrives; a wrong PIN costs a try and asks again, the right one makes the SIM
        /// ready; the dongle connects and disconnects; a message to the device's own number comes
        /// back into the inbox (when sendsSms).
        /// </summary>
        private static void UseDevice(IServices services, string plugin, CompositeDevice device, Func<ISimHelper, int> triesLeft, bool sendsSms)
        {
            // The plug-in service loads the plug-ins in the background from the start; the device
            // is plugged in once its family's plug-in is there.
            for (int i = 0; i < 300 && !HasPlugin(services, plugin); i++)
            {
                Thread.Sleep(100);
            }

            ISimService sim = services.DongleService.SimService;
            if (Environment.GetEnvironmentVariable("I22TRACE") != null)
            {
                DORLATO.Dashboard.Core.TraceWriter.ActivateDebugLevel(TraceWriterLevel.Debug);
                Trace.Listeners.Add(new TextWriterTraceListener(Environment.GetEnvironmentVariable("I22TRACE")));
                Trace.AutoFlush = true;
            }
            var pins = new Queue<string>(new[] { "0000", "1234" });
            var prompts = new List<string>();
            var failures = new List<int>();
            var ready = new ManualResetEvent(false);
            sim.PasswordNeeded += (s, e) =>
            {
                prompts.Add(e.Info.Remaining + "/" + e.Info.Total);
                e.Password = pins.Count > 0 ? pins.Dequeue() : null;
            };
            sim.PasswordFailed += (s, e) => failures.Add(triesLeft == null ? -1 : triesLeft(sim.SimHelper));
            sim.SimReady += (s, e) => ready.Set();

            services.DongleService.SetDongle(device, false);
            Assert.True(ready.WaitOne(TimeSpan.FromSeconds(20)), "SimReady");
            if (triesLeft == null)
            {
                Assert.Equal(new[] { "3/3", "2/3" }, prompts);
            }
            else
            {
                Assert.Equal(2, Assert.Single(failures));
            }
            Assert.True(services.DongleService.IsSimReady);

            IDongleService dongles = services.DongleService;
            Assert.Equal(ActionStatus.Success, dongles.ConnectSync());
            Assert.Equal(ConnectionState.Connected, dongles.GetConnectionState());
            Assert.Equal(ActionStatus.Success, dongles.DisconnectSync());
            Assert.Equal(ConnectionState.Unconnected, dongles.GetConnectionState());

            if (sendsSms)
            {
                ISmsStoreService store = sim.SmsStoreService;
                var received = new ManualResetEvent(false);
                store.ReceivedSms += (s, e) => received.Set();
                store.SendSms(new Sms { User = new SmsNumber { Number = OwnNumber }, Message = "hello" });
                Assert.True(received.WaitOne(TimeSpan.FromSeconds(20)), "ReceivedSms");
                Assert.Contains("hello", sim.SimRepositoriesService.Current.SmsStore.Inbox.SmsCollection.Select(m => m.Message));
            }
        }

        private static bool HasPlugin(IServices services, string name)
        {
            bool found = false;
            services.PluginsHandler.DoForEachPlugin(p => found |= p.GetType().Name == name);
            return found;
        }

        private static Process StartModem()
        {
            return Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "atmodem.py") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
        }
    }
}
