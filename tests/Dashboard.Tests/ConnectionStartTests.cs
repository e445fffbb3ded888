using System;
using System.Diagnostics;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Usage;
using DORLATO.Dashboard.Core.Interfaces;
using Xunit;
using ConnectionState = DORLATO.Dashboard.Core.BusinessEntities.ConnectionState;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace Dashboard.Tests
{
    /// <summary>
    /// The mobile connection's usage (D29, D34) from the client's start, in a test process of its
    /// own (ClientStart.InProcess), with the modem stand-in's SIM (no PIN) as the support tab's
    /// simulated device (HotspotTests.Start) and the RAS stand-in's link, whose traffic is a
    /// steady 1 byte sent and 8 received a millisecond.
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
        /// as the connection stats service reads them from the dongle's connector.
        /// </summary>
        private static void MobileUsage()
        {
            Process modem = HotspotTests.StandIn("atmodem/atmodem.py", "--no-pin");
            try
            {
                IServices services = HotspotTests.Start(modem);
                UsageStats mobile = services.UsageService.Usage.Local.Mobile;
                long[] before = Totals(mobile);
                Connect(services);
                Assert.True(ClientStart.WaitFor(() => Totals(mobile)[0] - before[0] >= 3000), "no mobile usage counted");
                Assert.Equal(ActionStatus.Success, services.DongleService.DisconnectSync());
                System.Threading.Thread.Sleep(2 * (int)DORLATO.Dashboard.Library.Properties.RasSettings.Default.ConnectionStatsInterval.TotalMilliseconds);

                long[] after = Totals(mobile);
                long milliseconds = after[0] - before[0];
                Assert.Equal(milliseconds, after[1] - before[1]);
                Assert.Equal(8 * milliseconds, after[2] - before[2]);
                services.DongleService.SetDongle(null, true);
                services.Stop();
            }
            finally
            {
                HotspotTests.Stop(modem);
            }
        }

        /// <summary>
        /// The dongle connects over the RAS stand-in, with the access point and the RAS entry's
        /// properties that the settings and the RAS entry editor (which does not run under Mono)
        /// give.
        /// </summary>
        internal static void Connect(IServices services)
        {
            IDongleService dongles = services.DongleService;
            dongles.UpdateConnectionProperties(new RasProperties { AccessPointName = "internet", IsPap = true, IsChap = true }, false);
            dongles.SimService.SimHelper.SimContext.AccessPointNameToUse = "internet";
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
