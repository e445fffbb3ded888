/*
 * Tests the Windows interop layer: routes converted to and from native forwarding rows, marshalled
 * sizes of native structures, command-line splitting, RAS entry and step conversion, and process
 * exit codes. Routes and RAS entries are passed through the converters and compared field by
 * field. Dial-event handling in ConnectionServiceBase is driven through a FakeConnection subclass
 * that exposes its protected hooks and signals each hang-up on an event the test waits on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Interop;
using DORLATO.DashBoard.Core.EventArguments;
using Xunit;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;

namespace Dashboard.Tests
{
    public class InteropRoutingTests
    {
        [Fact]
        public void LegacyRouteRoundTripsThroughForwardRow()
        {
            // Policy 0 and a /16 mask; Metric 25 must survive the round trip unchanged.
            var route = new RouteInfo { InterfaceIndex = 12, Destination = IPAddress.Parse("10.20.0.0"), Mask = IPAddress.Parse("255.255.0.0"), NextHop = IPAddress.Parse("192.168.1.254"), Policy = 0, Metric = 25 };
            ForwardRow row = RouteConverter.ToForwardRow(route);
            // Protocol 3 marks a route added by network management; the unused second metric is
            // -1.
            Assert.Equal(3, row.ForwardProto);
            Assert.Equal(-1, row.ForwardMetric2);
            Assert.Equal(BitConverter.ToInt32(new byte[] { 10, 20, 0, 0 }, 0), row.ForwardDest);

            // The reverse conversion rebuilds the destination, mask and next hop as IPAddress
            // values from the same ints.
            RouteInfo back = RouteConverter.ToRouteInfo(row);
            Assert.Equal(12, back.InterfaceIndex);
            Assert.Equal(route.Destination, back.Destination);
            Assert.Equal(route.Mask, back.Mask);
            Assert.Equal(route.NextHop, back.NextHop);
            Assert.Equal(25, back.Metric);
        }

        [Fact]
        public void ExtendedRouteKeepsIPv6PrefixAndIPv4NextHop()
        {
            // An IPv6 destination uses PrefixLength in place of a mask.
            var route = new RouteInfo { InterfaceIndex = 7, Destination = IPAddress.Parse("2001:db8:1::"), PrefixLength = 48, SitePrefixLength = 0, NextHop = IPAddress.Parse("2001:db8::1"), Metric = 10 };
            ForwardRowEx row = RouteConverter.ToForwardRowEx(route);
            // 23 is the Windows address family for IPv6, taken from the destination address.
            Assert.Equal(23, row.DestinationPrefix.Prefix.Family);
            // A lifetime of all ones means the route never expires.
            Assert.Equal(0xFFFFFFFF, row.ValidLifetime);
            Assert.Equal(RouteProtocol.RouteProtocolNetMgmt, row.Protocol);

            RouteInfo back = RouteConverter.ToRouteInfoEx(row);
            Assert.Equal(route.Destination, back.Destination);
            Assert.Equal(48, back.PrefixLength);
            Assert.Equal(route.NextHop, back.NextHop);
            Assert.Equal(10, back.Metric);

            // ToSockAddr and ToIPAddress carry IPv4 addresses as well.
            var v4 = RouteConverter.ToSockAddr(IPAddress.Parse("172.16.5.1"));
            Assert.Equal(IPAddress.Parse("172.16.5.1"), RouteConverter.ToIPAddress(v4));
            // A zeroed SockAddress has no address family and converts to null rather than
            // throwing.
            Assert.Null(RouteConverter.ToIPAddress(default(SockAddress)));
        }

        [Fact]
        public void NativeStructuresHaveTheirWindowsLayout()
        {
            // Rows are read from native tables by offset, so a wrong size misreads every row after
            // the first; RAS refuses a structure whose size it does not know.
            Assert.Equal(56, Marshal.SizeOf(typeof(ForwardRow)));
            // Offsets of inner fields are asserted as well as sizes, which catches packing changes
            // that move a field while the total stays the same.
            Assert.Equal(104, Marshal.SizeOf(typeof(ForwardRowEx)));
            Assert.Equal(44, (int)Marshal.OffsetOf(typeof(ForwardRowEx), "NextHop"));
            Assert.Equal(84, (int)Marshal.OffsetOf(typeof(ForwardRowEx), "Metric"));
            Assert.Equal(168, Marshal.SizeOf(typeof(NativeInterfaceRow)));
            Assert.Equal(148, (int)Marshal.OffsetOf(typeof(NativeInterfaceRow), "Metric"));
            Assert.Equal(860, Marshal.SizeOf(typeof(StatsQueryV6)));
            Assert.Equal(1352, Marshal.SizeOf(typeof(StatsQueryV4)));
            Assert.Equal(1208, (int)Marshal.OffsetOf(typeof(StatsQueryV4), "InOctets"));
            Assert.Equal(5616, Marshal.SizeOf(typeof(RasEntryParams)));
            Assert.Equal(1068, Marshal.SizeOf(typeof(RasDialCredentials)));
            Assert.Equal(564, Marshal.SizeOf(typeof(RasConnectionStatus)));
            Assert.Equal(60, Marshal.SizeOf(typeof(RasLinkStatistics)));
            Assert.Equal(296, Marshal.SizeOf(typeof(RasDeviceInfo)));
            Assert.Equal(532, Marshal.SizeOf(typeof(WlanInterfaceInfo)));
            Assert.Equal(628, Marshal.SizeOf(typeof(WlanAvailableNetwork)));
            Assert.Equal(516, Marshal.SizeOf(typeof(WlanProfileInfo)));
            Assert.Equal(604, Marshal.SizeOf(typeof(WlanConnectionAttributes)));
            Assert.Equal(40, Marshal.SizeOf(typeof(WlanNotificationData)));
        }

        [Fact]
        public void CommandLineIsSplitIntoProgramAndArguments()
        {
            var parser = new CommandLineParser();
            // A quoted program path ends at the closing quote; the quotes are stripped from First,
            // and Second keeps the rest of the line, including its leading space.
            var quoted = parser.Parse("\"C:\\Program Files\\vpn\\client.exe\" -connect home");
            Assert.Equal("C:\\Program Files\\vpn\\client.exe", quoted.First);
            Assert.Equal(" -connect home", quoted.Second);

            // Without quotes, a first word that ends in an executable extension is the program,
            // and the match ignores case, as ".EXE" shows.
            var plain = parser.Parse("setup.EXE /quiet");
            Assert.Equal("setup.EXE", plain.First);
            Assert.Equal(" /quiet", plain.Second);

            // When no program is recognised, the whole line is returned as First and Second is
            // empty.
            var unknown = parser.Parse("vpnclient connect");
            Assert.Equal("vpnclient connect", unknown.First);
            Assert.Equal(string.Empty, unknown.Second);

            // An existing path is a program even with spaces and no quotes.
            var file = Path.Combine(Path.GetTempPath(), "dashboard tests " + Guid.NewGuid().ToString("N") + ".cmd");
            // The GUID makes the temp name unique, and its spaces exercise the unquoted-path case;
            // finally deletes the file even if the assertion fails.
            File.WriteAllText(file, string.Empty);
            try
            {
                Assert.Equal(file, parser.Parse(file).First);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RasEntryIsReadBackIntoProperties()
        {
            // Options name PAP, MS-CHAP v2 and specific name servers, but not a specific IP
            // address.
            var entry = new RasEntryParams
            {
                Options = RasEntryOptions.RequirePAP | RasEntryOptions.RequireMsCHAP2 | RasEntryOptions.SpecificNameServers,
                DeviceName = "HUAWEI Mobile Connect - 3G Modem",
                PhoneNumber = "*99***1#",
                IpAddress = RasConverter.Convert("10.1.2.3"),
                DnsAddress = RasConverter.Convert("192.0.2.53"),
                WinsAddress = RasConverter.Convert("not an address"),
            };
            RasProperties properties = RasConverter.Convert(entry);
            Assert.True(properties.IsPap);
            // CHAP is not in Options, so it reads false even though MS-CHAP v2 is set.
            Assert.False(properties.IsChap);
            Assert.True(properties.IsMsChapV2);
            Assert.Equal("*99***1#", properties.PhoneNumber);
            // PortName is filled from the device name.
            Assert.Equal("HUAWEI Mobile Connect - 3G Modem", properties.PortName);
            // The IP address is ignored without its option; setting the name servers must not turn
            // it on.
            Assert.False(properties.Networking.IsSpecificIpAddr);
            Assert.Null(properties.Networking.IpAddress);
            Assert.True(properties.Networking.IsSpecificNameServers);
            Assert.Equal("192.0.2.53", properties.Networking.DnsIpAddress);
            Assert.Equal("0.0.0.0", properties.Networking.WinsIpAddress);
        }

        [Fact]
        public void RasStepsMapToConnectionStates()
        {
            // Each RAS step maps to one connection state; an expired password pauses the dial
            // rather than failing it.
            Assert.Equal(ConnectionState.Connecting, RasConverter.Convert(RasStateChangeInfo.OpenPort));
            Assert.Equal(ConnectionState.Authenticating, RasConverter.Convert(RasStateChangeInfo.Authenticate));
            Assert.Equal(ConnectionState.Notification, RasConverter.Convert(RasStateChangeInfo.AuthNotify));
            Assert.Equal(ConnectionState.GettingInformation, RasConverter.Convert(RasStateChangeInfo.Projected));
            Assert.Equal(ConnectionState.Paused, RasConverter.Convert(RasStateChangeInfo.PasswordExpired));
            Assert.Equal(ConnectionState.Connected, RasConverter.Convert(RasStateChangeInfo.Connected));
            Assert.Equal(ConnectionState.Disconnected, RasConverter.Convert(RasStateChangeInfo.Disconnected));
            // A step value outside the mapping gives Unknown instead of throwing.
            Assert.Equal(ConnectionState.Unknown, RasConverter.Convert((RasStateChangeInfo)0x3000));
        }

        [Fact]
        public void DialEventsKeepWantedConnectionsAndHangUpOthers()
        {
            // The handlers collect every status and error in order, so their sequence can be
            // asserted.
            var connection = new FakeConnection();
            var states = new List<ConnectionStatus>();
            var errors = new List<MobileConnectionException>();
            connection.ConnectionStateChanged += (s, e) => states.Add(e.Element);
            connection.ErrorOccured += (s, e) => errors.Add(e.Element);

            // A dial in progress: its connection becomes the current one.
            connection.Request(true);
            // Handle 5 is reported while a connection is wanted; the first status is Connecting
            // even though the step reported is Authenticating.
            connection.Report(new IntPtr(5), ConnectionState.Authenticating, null);
            connection.Report(new IntPtr(5), ConnectionState.Connected, null);
            // Once connected, handle 5 is the current connection.
            Assert.Equal(new IntPtr(5), connection.Handle);
            Assert.Equal(DORLATO.Dashboard.Core.BusinessEntities.ConnectionState.Connecting, states[0].State);
            Assert.Equal(DORLATO.Dashboard.Core.BusinessEntities.ConnectionState.Connected, states[1].State);
            // A short wait that stays unsignalled shows that no hang-up was issued for a wanted
            // connection.
            Assert.False(connection.HungUp.WaitOne(200));

            // A dial that completes after the hang-up was asked for is ended.
            connection.Request(false);
            // Handle 6 completes after the request was withdrawn, so it is hung up instead of
            // becoming current.
            connection.Report(new IntPtr(6), ConnectionState.Connected, null);
            // The wait uses a timeout, so a hang-up issued on another thread is still seen.
            Assert.True(connection.HungUp.WaitOne(5000));
            Assert.Equal(new IntPtr(6), connection.LastHungUp);
            // The current handle stays 5.
            Assert.Equal(new IntPtr(5), connection.Handle);

            // A failed dial is reported and its handle released.
            connection.Request(true);
            // A failed dial with code 680: the error info becomes an exception through
            // CreateConnectionException, and the handle is released.
            connection.Report(new IntPtr(7), ConnectionState.Error, new ConnectionErrorInfo(680, "no dial tone", ConnectionState.Disconnected, true, true));
            Assert.True(connection.HungUp.WaitOne(5000));
            Assert.Equal(new IntPtr(7), connection.LastHungUp);
            // The exception's code comes from ConnectionErrorInfo and is unsigned.
            Assert.Equal(680u, ((RasException)errors[0]).ErrorCode);
            // The same exception object is raised through ErrorOccured and attached to the last
            // reported status.
            Assert.Same(errors[0], states[states.Count - 1].Exception);
        }

        [Fact]
        public void CommandExitCodeDecidesSuccess()
        {
            // RunProcess returns the child's exit code, here run through /bin/sh; the third
            // argument is true in all three calls.
            Assert.Equal(3, ForwardTableReader.RunProcess("/bin/sh", "-c \"exit 3\"", true));
            Assert.Equal(0, ForwardTableReader.RunProcess("/bin/sh", "-c true", true));
            // A program that cannot be started gives -1 instead of an exception.
            Assert.Equal(-1, ForwardTableReader.RunProcess("/nonexistent/netsh", string.Empty, true));
        }

        /// <summary>
        /// Exposes the base class's protected state and event entry points; only the members the
        /// dial path uses do real work.
        /// </summary>
        private sealed class FakeConnection : ConnectionServiceBase
        {
            /// <summary>
            /// Signalled by each hang-up; it resets automatically, so each wait consumes exactly
            /// one signal.
            /// </summary>
            public readonly AutoResetEvent HungUp = new AutoResetEvent(false);
            /// <summary>
            /// Handle passed to the most recent DisconnectHandle call.
            /// </summary>
            public IntPtr LastHungUp;

            public IntPtr Handle => this.GetConnectionHandle();
            public void Request(bool requested) => this.SetConnectionRequested(requested);
            public void Report(IntPtr handle, ConnectionState state, ConnectionErrorInfo error) => this.OnConnectionStateChanged(handle, state, error);

            /// <summary>
            /// Records the handle and signals the event in place of a real hang-up, reporting
            /// success.
            /// </summary>
            protected override ActionStatus DisconnectHandle(IntPtr handle)
            {
                this.LastHungUp = handle;
                this.HungUp.Set();
                return ActionStatus.Success;
            }

            protected override MobileConnectionException CreateConnectionException(ConnectionErrorInfo errorInfo) => new RasException(errorInfo.Code, errorInfo.Message);
            /// <summary>
            /// Members these tests do not expect to reach throw NotSupportedException, so an
            /// unexpected call shows up as a test failure.
            /// </summary>
            protected override ConnectionErrorInfo CreateErrorInfo(uint errorCode) => throw new NotSupportedException();
            protected override ConnectionState PollConnectionState(ref IntPtr handle, out ConnectionErrorInfo errorInfo) => throw new NotSupportedException();
            public override ConnectionState GetConnectionState(out ConnectionErrorInfo connectionErrorInfo) => throw new NotSupportedException();
            public override string FriendlyName => "Fake";
            public override Adapter VirtualAdapter => null;
            public override bool CanInteractWithUser { get; set; }
            public override bool CanConnectOnError => true;
            public override bool CanDisconnectOnError => true;
            public override bool SupportsAutoConnect => false;
            public override bool SupportsMobileDataSwitch => false;
            public override bool IsAutoConnect() => false;
            public override ActionStatus ChangeAutoConnect(bool value) => ActionStatus.Failure;
            public override bool IsMobileDataSwitchActivated() => false;
            public override ActionStatus ChangeMobileDataSwitch(bool value) => ActionStatus.Failure;
            public override Uri GetConfigurationUri() => null;
            public override ActionStatus ConnectSync() => ActionStatus.Failure;
            public override ActionStatus ConnectAsync() => ActionStatus.Failure;
            public override ActionStatus DisconnectSync(TimeSpan timeout) => ActionStatus.Failure;
            public override ConnectionStats GetStats() => null;
        }
    }
}
