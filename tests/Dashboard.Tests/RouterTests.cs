/*
 * Checks the router service's decisions against a recording routing helper: when
 * RouterHelper.RefreshImmediatly moves the default route, when it leaves the network alone, and
 * which routes it keeps in restricted mode. Also checks how RouterActions queues and runs deletes
 * and adds, and how NetworkInterfaceComparer ranks adapters. FakeRoutes records every call and
 * keeps the main-route tables. Stub proxies hand FakeRoutes to RouterHelper through the factory.
 * Set and Dispose change the shared RoutesSettings and then restore them. Because real adapters
 * are read, several checks branch on MachineHasRoutedAdapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Service.Router;
using DORLATO.Dashboard.Service.Router.BusinessEntities;
using DORLATO.Dashboard.Service.Router.Properties;
using Xunit;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace Dashboard.Tests
{
    /// <summary>
    /// The router service runs against a recording routing helper: no test touches the machine's
    /// routing table. It reads the machine's adapters, as the service does. The factory's helpers
    /// are swapped while a service is made, so no other test runs meanwhile.
    /// </summary>
    [CollectionDefinition("Router", DisableParallelization = true)]
    public class RouterCollection
    {
    }

    [Collection("Router")]
    public class RouterTests : IDisposable
    {
        // A default route on an interface that is not the machine's, via a documentation address.
        static readonly RouteInfo Foreign = Route(9999, "0.0.0.0", "0.0.0.0", 0, "198.51.100.1");
        /// <summary>
        /// xUnit makes a new test instance for each test, so each test gets its own recorder with
        /// no leftover calls.
        /// </summary>
        readonly FakeRoutes routes = new FakeRoutes();
        /// <summary>
        /// Only the first value seen for each setting name is stored, so Dispose restores the value
        /// from before the test even when Set is called more than once.
        /// </summary>
        readonly Dictionary<string, object> savedSettings = new Dictionary<string, object>();

        /// <summary>
        /// RoutesSettings.Default is shared by every test, so each value changed through Set is
        /// written back here.
        /// </summary>
        public void Dispose()
        {
            foreach (var saved in savedSettings)
            {
                RoutesSettings.Default[saved.Key] = saved.Value;
            }
        }

        [Fact]
        public void RouterMovesTheDefaultRouteToTheBestAdapter()
        {
            routes.Rows.Add(Foreign);
            NewRouter().RefreshImmediatly(false);

            // If the machine has no running adapter with a real gateway there is nowhere to move
            // the route, and the only check left is that nothing was changed.
            if (!MachineHasRoutedAdapter())
            {
                Assert.Empty(routes.Calls);
                return;
            }
            // The deleted foreign route is also kept, as the same object, as interface 9999's main
            // IPv4 route.
            Assert.Equal("delete 9999 0.0.0.0", routes.Calls[0]);
            Assert.Same(Foreign, routes.MainV4[9999]);
            var added = routes.Created.Single();
            Assert.Equal(IPAddress.Any, added.Destination);
            Assert.Equal(0, added.PrefixLength);
            Assert.NotEqual(9999, added.InterfaceIndex);
            Assert.NotNull(added.NextHop);
        }

        [Fact]
        public void KnownNetworkIsLeftAlone()
        {
            routes.Rows.Add(Foreign);
            Set("PingTest", new System.Collections.Specialized.StringCollection { "127.0.0.1" });
            NewRouter().RefreshImmediatly(false);
            // A loopback ping target alone does not count as a known network here: routes change
            // exactly when the machine has a routed adapter.
            Assert.Equal(MachineHasRoutedAdapter(), routes.Calls.Count > 0);

            // A ping that answers, once loopback targets count.
            routes.Calls.Clear();
            Set("NoLoopbackPingTest", false);
            NewRouter().RefreshImmediatly(false);
            Assert.Empty(routes.Calls);

            // An authorized gateway, before any ping.
            Set("PingTest", new System.Collections.Specialized.StringCollection());
            Set("AuthorizedIps", new[] { new NetworkAddress { GatewayStr = "198.51.100.0", MaskStr = "255.255.255.0" } });
            NewRouter().RefreshImmediatly(false);
            Assert.Empty(routes.Calls);
        }

        [Fact]
        public void RestrictedModeRoutesOnlyTheConfiguredDestinations()
        {
            if (!MachineHasRoutedAdapter())
            {
                return;
            }
            routes.Rows.Add(Foreign);
            // A host route to the restricted destination on the foreign interface is expected to
            // be deleted.
            var stale = Route(9999, "198.51.100.0", "255.255.255.255", 32, "198.51.100.1");
            routes.Rows.Add(stale);
            Set("RestrictedModeEnabled", true);
            Set("RestrictedRoutes", new[] { new RouteDestination { Host = "198.51.100.0", PrefixLength = 24 } });
            NewRouter().RefreshImmediatly(false);

            Assert.Contains(Foreign, routes.Deleted);
            Assert.Contains(stale, routes.Deleted);
            // In restricted mode no default route is created; only the configured destination is
            // routed.
            Assert.DoesNotContain(routes.Created, r => r.PrefixLength == 0);
            var restricted = routes.Created.Single(r => r.Destination.ToString() == "198.51.100.0");
            Assert.Equal(24, restricted.PrefixLength);
            // The mask comes from the prefix length: 24 bits give 255.255.255.0.
            Assert.Equal(IPAddress.Parse("255.255.255.0"), restricted.Mask);
        }

        [Fact]
        public void OnlyDeletedDefaultRoutesAreRemembered()
        {
            // RouterActions takes the recorder directly, so no factory swap is needed.
            var actions = new RouterActions { RoutesHelper = routes };
            actions.PrepareToDelete(3, IPAddress.IPv6Any, IPAddress.IPv6Any, 0, IPAddress.Parse("fe80::1"));
            actions.PrepareToDelete(4, IPAddress.Any, IPAddress.Any, 0, IPAddress.Parse("192.0.2.1"));
            actions.PrepareToDelete(5, IPAddress.Parse("192.0.2.7"), IPAddress.None, 32, IPAddress.Parse("192.0.2.1"));
            actions.PrepareToAdd(5, IPAddress.Any, IPAddress.Any, 0, IPAddress.Parse("192.0.2.1"));
            // The delete on interface 4 reports failure, but it is still recorded.
            routes.FailingDeletes.Add(4);
            actions.Execute();

            // All deletes run first, in queue order, and then the add, whatever order they were
            // queued in.
            Assert.Equal(new[] { "delete 3 ::", "delete 4 0.0.0.0", "delete 5 192.0.2.7", "create 5 0.0.0.0" }, routes.Calls);
            // Only default routes whose delete succeeded are remembered: interface 3 for IPv6.
            // Interface 4's delete failed and interface 5's route was a host route, so no IPv4
            // entry is kept.
            Assert.True(routes.MainV6.ContainsKey(3));
            Assert.Empty(routes.MainV4);
            // Execute empties both queues.
            Assert.Empty(actions.ToAdd);
            Assert.Empty(actions.ToDelete);
        }

        [Fact]
        public void InterfacesArePreferredByTypeThenBySpeed()
        {
            var comparer = new NetworkInterfaceComparer();
            var ethernet = new Nic(NetworkInterfaceType.Ethernet, 100);
            var wifi = new Nic(NetworkInterfaceType.Wireless80211, 1000);
            var tunnel = new Nic(NetworkInterfaceType.Tunnel, 10000);

            // Type outranks speed: Ethernet at 100 ranks above Wi-Fi at 1000, and a tunnel at
            // 10000 ranks below Wi-Fi.
            Assert.True(comparer.Compare(ethernet, wifi) > 0);
            Assert.True(comparer.Compare(tunnel, wifi) < 0);
            Assert.True(comparer.Compare(wifi, tunnel) > 0);
            // Between two adapters of the same type, the faster one ranks higher.
            Assert.True(comparer.Compare(new Nic(NetworkInterfaceType.Ethernet, 1000), ethernet) > 0);
            // A null adapter ranks below any other.
            Assert.True(comparer.Compare(null, tunnel) < 0);
        }

        void Set(string name, object value)
        {
            if (!savedSettings.ContainsKey(name))
            {
                savedSettings[name] = RoutesSettings.Default[name];
            }
            RoutesSettings.Default[name] = value;
        }

        /// <summary>
        /// True when an adapter is up and has a gateway other than the unspecified IPv4 or IPv6
        /// address.
        /// </summary>
        static bool MachineHasRoutedAdapter()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                && n.GetIPProperties().GatewayAddresses.Any(g => !IPAddress.Any.Equals(g.Address) && !IPAddress.IPv6Any.Equals(g.Address)));
        }

        /// <summary>
        /// RouterHelper takes its task manager and routing helper from the factory when it is
        /// constructed. The stubs are therefore needed only during construction, and the finally
        /// block restores the real factories before anything else can use them.
        /// </summary>
        RouterHelper NewRouter()
        {
            // The service takes its task manager and routing helper from the factory, as the
            // admin service's start would give them.
            var helpers = Factory.Instance.Helpers;
            var admin = Factory.Instance.AdminHelpers;
            Factory.Instance.Helpers = (IHelpersFactory)new Stub(typeof(IHelpersFactory), routes).GetTransparentProxy();
            Factory.Instance.AdminHelpers = (IAdminHelpersFactory)new Stub(typeof(IAdminHelpersFactory), routes).GetTransparentProxy();
            try
            {
                // This static field is not restored; each router made afterwards overwrites it
                // with its own test's recorder.
                NetworkInterfacesHelper.RoutesHelper = routes;
                return new RouterHelper();
            }
            finally
            {
                Factory.Instance.Helpers = helpers;
                Factory.Instance.AdminHelpers = admin;
            }
        }

        static RouteInfo Route(int index, string destination, string mask, byte prefix, string nextHop)
        {
            return new RouteInfo { InterfaceIndex = index, Destination = IPAddress.Parse(destination), Mask = IPAddress.Parse(mask), PrefixLength = prefix, NextHop = IPAddress.Parse(nextHop) };
        }

        /// <summary>Answers every call of an interface with the routing helper, or null.</summary>
        class Stub : RealProxy
        {
            readonly object answer;

            public Stub(Type type, object answer) : base(type)
            {
                this.answer = answer;
            }

            /// <summary>
            /// The answer is chosen by return type: a method whose return type accepts the recorder
            /// gets it, and any other method gets null.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var type = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                return new ReturnMessage(type.IsInstanceOfType(answer) ? answer : null, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Only the type and the speed are overridden, since those are all that the comparer test
        /// varies.
        /// </summary>
        class Nic : NetworkInterface
        {
            readonly NetworkInterfaceType type;
            readonly long speed;

            public Nic(NetworkInterfaceType type, long speed)
            {
                this.type = type;
                this.speed = speed;
            }

            public override NetworkInterfaceType NetworkInterfaceType { get { return type; } }

            public override long Speed { get { return speed; } }
        }

        class FakeRoutes : IAdminRoutingHelper2
        {
            public readonly List<RouteInfo> Rows = new List<RouteInfo>();
            public readonly List<string> Calls = new List<string>();
            public readonly List<RouteInfo> Created = new List<RouteInfo>();
            public readonly List<RouteInfo> Deleted = new List<RouteInfo>();
            /// <summary>
            /// These are interface indexes whose DeleteRoute returns false; such calls are still
            /// logged in Calls and Deleted.
            /// </summary>
            public readonly HashSet<int> FailingDeletes = new HashSet<int>();
            public readonly Dictionary<int, RouteInfo> MainV4 = new Dictionary<int, RouteInfo>();
            public readonly Dictionary<int, RouteInfo> MainV6 = new Dictionary<int, RouteInfo>();

            public event EventHandler RoutesChanges;

            /// <summary>
            /// It returns a copy, so the service cannot change Rows by changing the list it gets.
            /// </summary>
            public List<RouteInfo> GetRoutes() { return new List<RouteInfo>(Rows); }

            public bool DeleteRoute(RouteInfo route)
            {
                Calls.Add("delete " + route.InterfaceIndex + " " + route.Destination);
                Deleted.Add(route);
                return !FailingDeletes.Contains(route.InterfaceIndex);
            }

            public bool CreateRoute(RouteInfo route)
            {
                Calls.Add("create " + route.InterfaceIndex + " " + route.Destination);
                Created.Add(route);
                return true;
            }

            /// <summary>
            /// Members the router tests do not expect to reach throw, so a path that reaches them
            /// fails the test.
            /// </summary>
            public bool UpdateRoute(RouteInfo route) { throw new NotSupportedException(); }

            public void QueueListenRouteChanges() { }

            /// <summary>
            /// Each interface index keeps only its latest main route.
            /// </summary>
            public void SetMainRoutesV4(int index, RouteInfo route) { MainV4[index] = route; }

            public void SetMainRoutesV6(int index, RouteInfo route) { MainV6[index] = route; }

            public bool TryGetMainRoutesV4(int index, out RouteInfo route) { return MainV4.TryGetValue(index, out route); }

            public bool TryGetMainRoutesV6(int index, out RouteInfo route) { return MainV6.TryGetValue(index, out route); }

            public ActionStatus BlacklistAdapter(Guid id) { throw new NotSupportedException(); }

            public ActionStatus UnblacklistAdapter(Guid id) { throw new NotSupportedException(); }

            public bool TryGetGateway(Guid id, out IPAddress ip) { throw new NotSupportedException(); }
        }
    }
}
