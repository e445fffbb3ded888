/*
 * Exercises the admin WCF client twice: once against FakeAdminService hosted in-process over
 * BasicHttp, and once against a loopback address where nothing listens. ClientAt writes the
 * endpoint into the shared settings before building the client, and FreeAddress supplies a port
 * the OS has just handed out. The first test checks that answers cross the channel and that a
 * service fault is retried, then replaced by the fallback value. The second checks that the static
 * ServiceDown event is raised once per failed connection and that its Cancel flag decides between
 * retrying and giving up.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Service.Helper;
using Xunit;

namespace Dashboard.Tests
{
    // AdminServiceWcfClient.ServiceDown is static: these tests must not run beside each other.
    public class ServiceHelperTests
    {
        // The admin client as the program builds it, pointed by its setting at a BasicHttp endpoint on 127.0.0.1
        // (Mono cannot create the default named-pipe channel).
        private static AdminServiceWcfClient ClientAt(Uri address)
        {
            // Settings.Default is process-wide, so the address written last is the one in force;
            // each test writes its own before creating its client.
            DORLATO.Dashboard.Service.Helper.Properties.Settings.Default["AdminServiceLimitedAddress"] = address.ToString();
            return new AdminServiceWcfClient();
        }

        /// <summary>
        /// ServiceHost(object) needs single-instance mode, which also lets the test read Calls on
        /// the very object the host serves.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private class FakeAdminService : IAdminWcfService
        {
            /// <summary>
            /// Counts attempts made by the two implemented operations; the test resets it before
            /// the call it measures.
            /// </summary>
            public int Calls;

            /// <summary>
            /// Echoes the index into the route so the test can tell that the argument reached the
            /// service.
            /// </summary>
            public bool TryGetMainRoutesV4(int index, out RouteInfo route)
            {
                Calls++;
                route = new RouteInfo { InterfaceIndex = index, NextHop = IPAddress.Parse("127.0.0.2"), Metric = 25 };
                return true;
            }

            /// <summary>
            /// Every attempt reaches the service and fails here, so Calls counts the first try plus
            /// each retry.
            /// </summary>
            public int StartAdminProcess(string path, string args)
            {
                Calls++;
                throw new InvalidOperationException("refused");
            }

            /// <summary>
            /// The remaining operations are not called by these tests.
            /// </summary>
            public bool SetAdapterRoute(int ip, LightAdapter adapter) => throw new NotSupportedException();
            public bool RemoveAdapterRoute(int ip, LightAdapter adapter) => throw new NotSupportedException();
            public bool UpdateInterface(LightAdapter adapter, bool isBlocked, int? interfaceMetric, int? defaultRouteMetric) => throw new NotSupportedException();
            public ActionStatus BlacklistAdapter(Guid id) => throw new NotSupportedException();
            public ActionStatus UnblacklistAdapter(Guid id) => throw new NotSupportedException();
            public bool TryGetGateway(Guid id, out IPAddress address) => throw new NotSupportedException();
            public bool RunService(string name) => throw new NotSupportedException();
            public ProcessInfo GetProcessInfo(int processId) => throw new NotSupportedException();
            public void RemoveProcessInfo(int processId) => throw new NotSupportedException();
            public string ReadSoftwarePath(string directory, string appName, ref string args) => throw new NotSupportedException();
            public bool MakeServiceStartAutomatic(string serviceName) => throw new NotSupportedException();
            public void RegisterForUsbAutoRun(string path) => throw new NotSupportedException();
            public Version ReadModuleVersion(string name) => throw new NotSupportedException();
            public DateTime? ReadInstallDateTime() => throw new NotSupportedException();
            public void DeactivateWindowsUpdateForDrivers() => throw new NotSupportedException();
            public void RollbackWindowsUpdateForDrivers() => throw new NotSupportedException();
            public void PreventKill(int processId) => throw new NotSupportedException();
            public void MarkFinishInstall(FinishInstallReason reason) => throw new NotSupportedException();
            public void RemoveFinishInstall(FinishInstallReason reason) => throw new NotSupportedException();
            public FinishInstallReason IsFinishInstallPending(FinishInstallReason reason) => throw new NotSupportedException();
            public FinishInstallReason ShouldFinishInstall(FinishInstallReason reason) => throw new NotSupportedException();
            public void CopyFileContent(string source, string destination) => throw new NotSupportedException();
            public void MoveFileContent(string source, string destination) => throw new NotSupportedException();
            public bool RescanPlugAndPlayDevices() => throw new NotSupportedException();
            public bool TryGetMainRoutesV6(int index, out RouteInfo route) => throw new NotSupportedException();
        }

        /// <summary>
        /// Port 0 makes the OS choose a free loopback port, and the listener is stopped at once.
        /// The port is therefore unused when returned, either for a host to open or, in the second
        /// test, as an address nobody answers.
        /// </summary>
        private static Uri FreeAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new Uri("http://127.0.0.1:" + port + "/AdminServiceWcfLimited");
        }

        [Fact]
        public void AdminServiceAnswersThroughTheClient()
        {
            var address = FreeAddress();
            var service = new FakeAdminService();
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(IAdminWcfService), new BasicHttpBinding(), address);
            host.Open();
            try
            {
                var client = ClientAt(address);
                // The route values checked below are the ones FakeAdminService set, so a pass
                // shows the out parameter crossed the binding.
                Assert.True(client.TryGetMainRoutesV4(7, out RouteInfo route));
                Assert.Equal(7, route.InterfaceIndex);
                Assert.Equal(IPAddress.Parse("127.0.0.2"), route.NextHop);
                Assert.Equal(25, route.Metric);

                // A fault from the service is a communication failure: retried, then the fallback.
                service.Calls = 0;
                // StartAdminProcess gives -1 once attempts run out, instead of passing the
                // exception on.
                Assert.Equal(-1, client.StartAdminProcess("setup.exe", "/s"));
                // This is the first attempt plus MaxCommunicationRetry retries: with a limit of 2,
                // the service would see 3 calls.
                Assert.Equal(client.MaxCommunicationRetry + 1, service.Calls);
            }
            finally
            {
                // The host is closed in finally so the port is released even when an assertion
                // fails.
                host.Close();
            }
        }

        [Fact]
        public void ServiceDownHandlerDecidesWhetherToRetry()
        {
            // Nothing listens at this address, so every call fails to connect.
            var client = ClientAt(FreeAddress());
            int downs = 0;
            bool giveUp = false;
            CancelEventHandler handler = (sender, e) =>
            {
                downs++;
                // The client proposes to give up; a handler that starts the service asks for a retry.
                Assert.True(e.Cancel);
                // giveUp is read at each raise, so the second half of the test switches behaviour
                // without a new handler.
                e.Cancel = giveUp;
            };
            // ServiceDown is static, so the handler is removed in finally to keep it out of later
            // tests.
            AdminServiceWcfClient.ServiceDown += handler;
            try
            {
                // After the last retry, TryGetGateway reports failure and leaves the gateway null.
                Assert.False(client.TryGetGateway(Guid.NewGuid(), out IPAddress gateway));
                Assert.Null(gateway);
                // There is one raise for the first attempt and one per retry, MaxConnectionRetry +
                // 1 in all.
                Assert.Equal(client.MaxConnectionRetry + 1, downs);

                downs = 0;
                giveUp = true;
                // With the handler giving up at the first raise, the fallback None comes back
                // after a single attempt.
                Assert.Equal(FinishInstallReason.None, client.ShouldFinishInstall(FinishInstallReason.All));
                Assert.Equal(1, downs);
            }
            finally
            {
                AdminServiceWcfClient.ServiceDown -= handler;
            }
        }
    }
}
