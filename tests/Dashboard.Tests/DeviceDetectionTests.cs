using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library.Properties;
using Xunit;

namespace Dashboard.Tests
{
    /// <summary>
    /// A modem plugged in, as the device tree of the cfgmgr32 stand-in (stubs/cfgmgr32) describes
    /// it, its AT port the pseudo-terminal of the modem stand-in (stubs/atmodem), from the client's
    /// start. Under Mono no window gets WM_DEVICECHANGE: the test hands it to the devices service as
    /// the hook of the client's ActionsWindow does.
    /// </summary>
    public sealed class DeviceDetectionTests
    {
        private const string Modem = @"USB\VID_1E0E&PID_9001\0001";
        private const string ZteModem = @"USB\VID_19D2&PID_0031\0001";
        private const int WmDeviceChange = 537;
        private const int DbtDeviceRemoveComplete = 0x8004;

        [Fact]
        public void PluggedModemIsSelectedWithTheGenericPluginAndReleasedWhenRemoved()
        {
            WithModemPlugged(Modem, "ModemIsSelectedThenReleased");
        }

        /// <summary>
        /// A ZTE modem there at the start is matched before the ZTE plug-in has loaded; once it
        /// has, the device is taken again with that plug-in's helper, and the phone book is read.
        /// </summary>
        [Fact]
        public void ZteModemPluggedBeforeTheStartGetsTheZtePlugin()
        {
            WithModemPlugged(ZteModem, "ZteModemGetsItsPlugin");
        }

        /// <summary>
        /// The same, with the SIM's PIN on: taken again once the ZTE plug-in has loaded, the
        /// device's PIN is asked once, not by the set-up that the second one overtook as well.
        /// </summary>
        [Fact]
        public void ZteModemPluggedBeforeTheStartAsksThePinOnce()
        {
            WithModemPlugged(ZteModem, "ZtePinIsAskedOnce", string.Empty);
        }

        /// <summary>
        /// The same, the window attaching its handler just after a set-up's request went unheard
        /// (the device not yet taken again, or taken): its re-ask and the set-ups show one prompt
        /// at a time, none once the SIM is ready, so one in all.
        /// </summary>
        [Fact]
        public void ZtePinAskedAgainByTheWindowIsAskedOnce()
        {
            WithModemPlugged(ZteModem, "ZtePinAskedAgainIsAskedOnce", string.Empty);
        }

        private static void WithModemPlugged(string device, string method, string arguments = " --no-pin")
        {
            string tree = Path.Combine(Path.GetTempPath(), "devices-" + Guid.NewGuid().ToString("N"));
            var modem = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "atmodem.py") + "\"" + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            try
            {
                string port = modem.StandardOutput.ReadLine();
                File.WriteAllLines(tree, new[]
                {
                    @"USB\ROOT_HUB30\4&1||0x0180200A|0|USB|USB Root Hub",
                    device + @"|USB\ROOT_HUB30\4&1|0x0180200A|0|USB|AT modem",
                    device.Replace(@"\0001", @"&MI_00\1|") + device + "|0x0180200A|0|Modem|AT modem|AT modem|Stand-in",
                    device.Replace(@"\0001", @"&MI_01\2|") + device + "|0x0180200A|0|Ports|AT port|AT port (" + port + ")|Stand-in||" + port,
                });
                Environment.SetEnvironmentVariable("CFGMGR32_DEVICES", tree);
                ClientStart.InProcess(typeof(DeviceDetectionTests), method);
            }
            finally
            {
                Environment.SetEnvironmentVariable("CFGMGR32_DEVICES", null);
                File.Delete(tree);
                modem.StandardInput.Close();
                if (!modem.WaitForExit(5000))
                {
                    modem.Kill();
                }
            }
        }

        private static void ZteModemGetsItsPlugin()
        {
            IServices services = ClientStart.Start();
            try
            {
                ISimService sim = services.DongleService.SimService;
                Assert.True(ClientStart.WaitFor(() => sim.IsSimReady && sim.SimHelper.ATCommandsHelper?.GetType().Assembly.GetName().Name == "DORLATO.Dashboard.Plugins.Mobile.Zte"));
                Assert.Equal(ZteModem, services.DongleService.CurrentDongle.DevicePath);
                Assert.Equal("208011234567890", sim.SimHelper.CurrentInfo.Imsi);
                Assert.True(ClientStart.WaitFor(() => sim.PhoneContactsService.IsReady));
            }
            finally
            {
                services.Stop();
            }
        }

        private static void ZtePinIsAskedOnce()
        {
            IServices services = ClientStart.Start();
            try
            {
                ISimService sim = services.DongleService.SimService;
                Func<bool> zte = () => sim.SimHelper.ATCommandsHelper?.GetType().Assembly.GetName().Name == "DORLATO.Dashboard.Plugins.Mobile.Zte";
                int prompts = 0;
                sim.PasswordNeeded += (s, e) =>
                {
                    // Answered as the user does, a while later: once the plug-in took the device.
                    Interlocked.Increment(ref prompts);
                    ClientStart.WaitFor(zte);
                    e.Password = "1234";
                };
                Assert.True(ClientStart.WaitFor(() => sim.IsSimReady && zte()));
                Assert.Equal(1, prompts);
            }
            finally
            {
                services.Stop();
            }
        }

        private static void ZtePinAskedAgainIsAskedOnce()
        {
            IServices services = ClientStart.Start();
            try
            {
                ISimService sim = services.DongleService.SimService;
                var locked = new ManualResetEventSlim();
                sim.SimLocked += (s, e) => locked.Set();
                Assert.True(locked.Wait(30000));

                // Attached as MainWindow.InitializeServicesEvents attaches its handler, then AskPin.
                int prompts = 0;
                sim.PasswordNeeded += (s, e) =>
                {
                    Interlocked.Increment(ref prompts);
                    Thread.Sleep(500);
                    e.Password = "1234";
                };
                if (sim.SimHelper.IsLocked)
                {
                    services.TaskManager.ExecuteBackground(() => sim.SimHelper.EnterPinIfNeeded());
                }
                Assert.True(ClientStart.WaitFor(() => sim.IsSimReady));
                Assert.Equal(1, prompts);
            }
            finally
            {
                services.Stop();
            }
        }

        private static void ModemIsSelectedThenReleased()
        {
            IServices services = ClientStart.Start();
            try
            {
                IDongleService dongles = services.DongleService;
                ISimHelper sim = dongles.SimService.SimHelper;
                Assert.True(ClientStart.WaitFor(() => dongles.CurrentDongle != null && !string.IsNullOrEmpty(sim.CurrentInfo.Imsi)));
                CompositeDevice device = Assert.Single(services.DevicesService.Devices.Items);
                Assert.Same(device, dongles.CurrentDongle);
                Assert.Equal(Modem, device.DevicePath);
                Assert.True(device.IsValid);
                Assert.Equal("AT modem", device.FirstModem.FriendlyName);

                // The SIM service brings it up through the generic plug-in, whose port answers.
                Assert.Equal("DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers.GenericATHelpers", sim.ATCommandsHelper.GetType().FullName);
                Assert.Equal("208011234567890", sim.CurrentInfo.Imsi);
                Assert.True(ClientStart.WaitFor(() => dongles.SimService.IsSimReady));

                // Taken out: the tree no longer has it, and Windows tells the window.
                string tree = Environment.GetEnvironmentVariable("CFGMGR32_DEVICES");
                File.WriteAllLines(tree, File.ReadAllLines(tree).Take(1));
                bool handled = false;
                services.DevicesService.DevicesEventsCallBack(IntPtr.Zero, WmDeviceChange, new IntPtr(DbtDeviceRemoveComplete), IntPtr.Zero, ref handled);
                Assert.True(ClientStart.WaitFor(() => dongles.CurrentDongle == null));
                Assert.Empty(services.DevicesService.Devices.Items);
            }
            finally
            {
                services.Stop();
            }
        }
    }
}
