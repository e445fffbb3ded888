using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using Dashboard.Stubs.OperatorWeb;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Usage;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.Dashboard.Settings.UserScope;
using DORLATO.DashBoard.Core.BusinessEntities;
using Xunit;
using ConnectionState = DORLATO.Dashboard.Core.BusinessEntities.ConnectionState;
using SwitcherMode = DORLATO.Dashboard.Core.BusinessEntities.SwitcherMode;
using SwitchType = DORLATO.Dashboard.Core.BusinessEntities.SwitchType;

namespace Dashboard.Tests
{
    /// <summary>
    /// The mobile connection's usage and the connection switcher from the
    /// client's start, each in a test process of its own (ClientStart.InProcess), with the modem
    /// stand-in's SIM (no PIN) as the support tab's simulated device (HotspotTests.Start) and the
    /// RAS stand-in's link, whose traffic is a steady 1 byte sent and 8 received a millisecond.
    /// </summary>
    public class ConnectionStartTests
    {
        [Fact]
        public void MobileUsageIsCountedFromTheStart()
        {
            ClientStart.InProcess(typeof(ConnectionStartTests), "MobileUsage");
        }

        /// <summary>
        /// Connected a few seconds: the local mobile usage grows by the link's duration and bytes,
        /// as the connection stats service reads them from the dongle's connector; the usage report
        /// posted to the operator (stubs/operatorweb) then holds the same bytes, the time the
        /// connection stayed connected, the services bar's item count and its post date, once
        /// "send reports" is turned on; before, none is posted.
        /// </summary>
        private static void MobileUsage()
        {
            Process modem = HotspotTests.StandIn("atmodem/atmodem.py", "--no-pin");
            var web = new OperatorWebServer();
            try
            {
                IServices services = HotspotTests.Start(modem);
                ((System.Configuration.ApplicationSettingsBase)services.OperatorConfigurationService.Current.Urls)["QualityReports"] = web.BaseAddress + "ReportService";
                // "Send reports" off, as the start leaves it for a stored off: the reports do not
                // run, and their timer's refresh posts nothing.
                services.ReportsService.RefreshImmediatly(false);
                Assert.Empty(web.Reports);
                services.UserSettings.SendReports = true;
                DateTime started = DateTime.Now;
                var clock = Stopwatch.StartNew();
                var changes = new List<Tuple<ConnectionState, long>>();
                services.DongleService.ConnectionStateChanged += (s, e) => changes.Add(Tuple.Create(e.Element, clock.ElapsedMilliseconds));
                UsageStats mobile = services.UsageService.Usage.Local.Mobile;
                long[] before = Totals(mobile);
                Connect(services);
                Assert.True(ClientStart.WaitFor(() => Totals(mobile)[0] - before[0] >= 3000), "no mobile usage counted");
                Assert.Equal(ActionStatus.Success, services.DongleService.DisconnectSync());
                System.Threading.Thread.Sleep(2 * (int)RasSettings.Default.ConnectionStatsInterval.TotalMilliseconds);

                // The bytes as the link counted them (its duration is sampled apart from them).
                long[] after = Totals(mobile);
                long sent = after[1] - before[1];
                Assert.True(sent > 0, "no bytes counted");
                Assert.Equal(8 * sent, after[2] - before[2]);

                services.ReportsService.RefreshImmediatly(false);
                XDocument report = XDocument.Parse(Assert.Single(web.Reports));
                Assert.InRange((DateTime)report.Root.Attribute("PostDate"), started, DateTime.Now);
                XElement session = report.Descendants("ReportSession").Single();
                Assert.True((bool)session.Element("Update").Element("Info").Attribute("ReportsActivated"));
                Assert.Equal(services.ServicesBarItemsService.Items.Count, (int)session.Element("Update").Element("ServicesBarItems").Attribute("ItemsCount"));
                XElement data = session.Element("Update").Element("DataStats");
                Assert.Equal(sent, (long)data.Attribute("Upload"));
                Assert.Equal(after[2] - before[2], (long)data.Attribute("Download"));
                // The time connected, between the changes as the test was told of them.
                int connected = changes.FindIndex(c => c.Item1 == ConnectionState.Connected);
                long expected = changes[connected + 1].Item2 - changes[connected].Item2;
                XElement info = session.Element("New").Element("Durations").Element("MobileConnection").Elements("Info").Single(i => (string)i.Attribute("Second") == "Connected");
                Assert.InRange((long)info.Attribute("MilliDuration"), expected - 500, expected + 500);
                services.DongleService.SetDongle(null, true);
                services.Stop();
            }
            finally
            {
                web.Dispose();
                HotspotTests.Stop(modem);
            }
        }

        [Fact]
        public void SwitcherLeavesWifiUnderTheRemoteThresholdFromTheStart()
        {
            ClientStart.InProcess(typeof(ConnectionStartTests), "Switcher");
        }

        /// <summary>
        /// The switcher in mode Automatic, chosen before the SIM is ready: connected on 3G, the line's
        /// number comes from the operator's web service (stubs/operatorweb, through the MSISDN
        /// retrieval plug-in), then the remote configuration with the switcher's thresholds; the
        /// operator's Wi-Fi (stubs/wlanapi) comes, whose quality, measured on the operator's test
        /// pages through the route the admin service writes, is under the threshold to leave
        /// Wi-Fi: the switcher switches back to 3G.
        /// </summary>
        private static void Switcher()
        {
            Process modem = HotspotTests.StandIn("atmodem/atmodem.py", "--no-pin");
            Process admin = HotspotTests.AdminService();
            var web = new OperatorWebServer { SwitchThresholds = new[] { 1e15, 1e16 } };
            web.ServiceIds.Add("dashboard");
            web.Lines["127.0.0.1"] = "0612345678";
            UpdaterSettings.Default["ConfigurationUpdateUrl"] = web.BaseAddress + "config";
            Qos.Default["Servers"] = new[] { web.BaseAddress };
            try
            {
                IServices services = HotspotTests.Start(modem, SwitcherMode.Automatic);
                IConnectionSwitcherService switcher = services.ConnectionSwitcher;
                var accepted = new List<SwitchType>();
                var qualities = new List<double?>();
                switcher.SwitchAccepted += (s, e) => accepted.Add(e.Element);
                switcher.QosCalculated += (s, e) => qualities.Add(e.Qos);
                var configuration = (System.Configuration.ApplicationSettingsBase)services.OperatorConfigurationService.Current.MsisdnRetrievalConfiguration;
                // The default operator's MSISDN web service, which it leaves empty, is the stand-in.
                configuration["MobileWebServiceUrl"] = web.BaseAddress + "xmlrpc";
                configuration["MobileRequestMethodName"] = "get_msisdn";
                configuration["MobileServiceId"] = "dashboard";
                Connect(services);
                IMsisdnService msisdn = services.DongleService.SimService.MsisdnService;
                // The plug-in asks 30 s after the connection.
                Assert.True(ClientStart.WaitFor(() => msisdn.CurrentNumber != null) || ClientStart.WaitFor(() => msisdn.CurrentNumber != null), "no phone number");
                // The remote configuration, asked once the number is known.
                Assert.True(ClientStart.WaitFor(() => LibrarySettings.Default.SwitchWifiTo3G != null && LibrarySettings.Default.SwitchWifiTo3G.Threshold == 1e15), "no switcher configuration");

                HotspotTests.Join(services, "DORLATO WiFi");
                Assert.True(ClientStart.WaitFor(() => accepted.Contains(SwitchType.To3G)), "no switch to 3G");
                Assert.True(qualities[qualities.Count - 1] > 0, "no quality measured");
                HotspotTests.Leave(services);
                services.Stop();
            }
            finally
            {
                web.Dispose();
                HotspotTests.Stop(modem, admin);
            }
        }

        /// <summary>
        /// The dongle connects over the RAS stand-in, with the operator's entry and the SIM's
        /// access point.
        /// </summary>
        private static void Connect(IServices services)
        {
            IDongleService dongles = services.DongleService;
            Assert.Equal(ActionStatus.Success, dongles.ConnectSync());
            Assert.Equal(ConnectionState.Connected, dongles.GetConnectionState());
        }

        /// <summary>Duration (ms), bytes sent and bytes received of a usage record.</summary>
        private static long[] Totals(UsageStats usage)
        {
            MinimalConnectionStats stats = usage.Stats;
            return stats == null ? new long[3]
                : new[] { stats.Duration == null ? 0 : (long)stats.Duration.TimeSpan.TotalMilliseconds, stats.TotalBytesSent, stats.TotalBytesReceived };
        }
    }
}
