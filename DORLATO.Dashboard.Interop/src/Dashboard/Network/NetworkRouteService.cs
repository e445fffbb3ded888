/*
 * Exposes route table operations, route-change notification and adapter blacklisting behind three
 * interfaces. Route listing, creation, update and deletion are forwarded to RouteOperations, and
 * the change event and listening go to the shared NotificationPump instance. Blacklisting runs the
 * command configured as ActivateStaticAddress with the adapter's name, current IPv4 address and
 * mask, and records its gateways on success. Unblacklisting runs the ActivateDhcp command and
 * drops those gateways. The gateway and main-route tables are static, so every instance reads and
 * writes the same data for the life of the process.
 */
namespace DORLATO.Dashboard.Interop
{
	using DORLATO.Dashboard.Core;
	using DORLATO.Dashboard.Core.BusinessEntities;
	using DORLATO.Dashboard.Core.Interfaces;
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Net.NetworkInformation;
	using System.Net.Sockets;
	
	
	internal sealed class NetworkRouteService : IAdminAdaptersHelper, IAdminRoutingHelper2, IMainRoutesHelper
	{
		/// <summary>
		/// Last stored main route per interface index, one table per address family, written
		/// through SetMainRoutesV4 and SetMainRoutesV6.
		/// </summary>
		private static IDictionary<int, RouteInfo> mainRoutesV4;
		private static IDictionary<int, RouteInfo> mainRoutesV6;
		/// <summary>
		/// Gateways recorded by a successful BlacklistAdapter, keyed by adapter Guid and removed by
		/// a successful UnblacklistAdapter.
		/// </summary>
		private static IDictionary<Guid, IPAddress> ipv4Gateways;
		private static IDictionary<Guid, IPAddress> ipv6Gateways;
		/// <summary>
		/// Starting every table empty means lookups and writes never meet a null dictionary.
		/// </summary>
		static NetworkRouteService()
		{
			NetworkRouteService.SetMainRoutesV4Table(((IDictionary<int, RouteInfo>)(new Dictionary<int, RouteInfo>())));
			NetworkRouteService.SetMainRoutesV6Table(((IDictionary<int, RouteInfo>)(new Dictionary<int, RouteInfo>())));
			NetworkRouteService.SetIPv4GatewayTable(((IDictionary<Guid, IPAddress>)(new Dictionary<Guid, IPAddress>())));
			NetworkRouteService.SetIPv6GatewayTable(((IDictionary<Guid, IPAddress>)(new Dictionary<Guid, IPAddress>())));
		}
		
		/// <summary>
		/// Handlers are registered with the process-wide NotificationPump rather than kept here;
		/// QueueListenRouteChanges starts that same pump.
		/// </summary>
		public event EventHandler RoutesChanges
		{
			add
			{
				NotificationPump.Instance.AddListener(value);
			}
			remove
			{
				NotificationPump.Instance.RemoveListener(value);
			}
		}

        private static IDictionary<int, RouteInfo> GetMainRoutesV4Table()
            => NetworkRouteService.mainRoutesV4;

        private static void SetMainRoutesV4Table(IDictionary<int, RouteInfo> table)
            => NetworkRouteService.mainRoutesV4 = table;

        private static IDictionary<int, RouteInfo> GetMainRoutesV6Table()
            => NetworkRouteService.mainRoutesV6;

        private static void SetMainRoutesV6Table(IDictionary<int, RouteInfo> table)
            => NetworkRouteService.mainRoutesV6 = table;

        private static IDictionary<Guid, IPAddress> GetIPv4GatewayTable()
            => NetworkRouteService.ipv4Gateways;

        private static void SetIPv4GatewayTable(IDictionary<Guid, IPAddress> table)
            => NetworkRouteService.ipv4Gateways = table;

        private static IDictionary<Guid, IPAddress> GetIPv6GatewayTable()
            => NetworkRouteService.ipv6Gateways;

        private static void SetIPv6GatewayTable(IDictionary<Guid, IPAddress> table)
            => NetworkRouteService.ipv6Gateways = table;

		public void QueueListenRouteChanges()
		{
			NotificationPump.Instance.Start();
		}

		public List<RouteInfo> GetRoutes()
		{
			List<RouteInfo> routes = RouteOperations.GetRouteList();
			return routes;
		}
		
		public bool DeleteRoute(RouteInfo route)
		{
			bool succeeded = RouteOperations.DeleteRouteEntry(route);
			return succeeded;
		}
		
		public bool CreateRoute(RouteInfo route)
		{
			bool succeeded = RouteOperations.CreateRouteEntry(route);
			return succeeded;
		}
		
		public bool UpdateRoute(RouteInfo route)
		{
			bool succeeded = RouteOperations.UpdateRouteEntry(route);
			return succeeded;
		}

        /// <summary>
        /// Returns false, with route left at its default, when nothing has been stored for the
        /// index.
        /// </summary>
        public bool TryGetMainRoutesV4(int interfaceIndex, out RouteInfo route)
        {
            bool found = NetworkRouteService.GetMainRoutesV4Table().TryGetValue(interfaceIndex, out route);
            return found;
        }

        public bool TryGetMainRoutesV6(int interfaceIndex, out RouteInfo route)
        {
            bool found = NetworkRouteService.GetMainRoutesV6Table().TryGetValue(interfaceIndex, out route);
            return found;
        }

        /// <summary>
        /// Adds or replaces the entry, so the last call for an index wins.
        /// </summary>
        public void SetMainRoutesV4(int interfaceIndex, RouteInfo route)
        {
            NetworkRouteService.GetMainRoutesV4Table()[interfaceIndex] = route;
        }

        public void SetMainRoutesV6(int interfaceIndex, RouteInfo route)
        {
            NetworkRouteService.GetMainRoutesV6Table()[interfaceIndex] = route;
        }

        /// <summary>
        /// Returns Exception when the adapter is not found, has no DNS-eligible IPv4 address, or
        /// has neither a usable gateway nor an IPv4 DNS server; otherwise the command's exit code
        /// decides between Success and Failure.
        /// </summary>
        public ActionStatus BlacklistAdapter(Guid adapterId)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, TraceSwitches.Routing, "{0} : entering", new object[] { adapterId });
            NetworkInterface adapter = this.FindInterface(adapterId);
            if (adapter == null)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, TraceSwitches.Routing, "{0} : the interface was not found", new object[] { adapterId });
                return ActionStatus.Exception;
            }
            IPAddress ipv4Gateway;
            IPAddress ipv6Gateway;
            bool hasIPv4Dns;
            UnicastIPAddressInformation address = this.GetIPv4Settings(adapter, out ipv4Gateway, out ipv6Gateway, out hasIPv4Dns);
            if (address == null)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, TraceSwitches.Routing, "{0} : unable to retrieve current settings", new object[] { adapterId });
                return ActionStatus.Exception;
            }
            // Example: an adapter with an IPv4 address but no usable gateway and only IPv6 DNS
            // servers stops here and the command is not run.
            if (ipv4Gateway == null && ipv6Gateway == null && hasIPv4Dns == false)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, TraceSwitches.Routing, "{0} : there is nothing to blacklist", new object[] { adapterId });
                return ActionStatus.Exception;
            }
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, TraceSwitches.Routing, "{0} : using address={1} mask={2} gw={3} dns={4}", new object[] { adapterId, address.Address, address.IPv4Mask, ipv4Gateway, ipv6Gateway });
            string fileName = global::DORLATO.Dashboard.Interop.Properties.ExternalCommands.Default.NetSh;
            // Double quotes are stripped from the adapter name before it is formatted into the
            // arguments, along with the current address and its IPv4 mask.
            string arguments = string.Format(global::DORLATO.Dashboard.Interop.Properties.ExternalCommands.Default.ActivateStaticAddress,adapter.Name.Replace("\"", string.Empty),address.Address,address.IPv4Mask);
            bool succeeded = NetworkRouteService.RunCommand(fileName, arguments);
            // Gateways are stored only after the command succeeds, so TryGetGateway reports
            // gateways only for adapters whose blacklisting command exited with zero.
            if (succeeded)
            {
                if (ipv4Gateway != null)
                {
                    NetworkRouteService.GetIPv4GatewayTable()[adapterId] = ipv4Gateway;
                }
                if (ipv6Gateway != null)
                {
                    NetworkRouteService.GetIPv6GatewayTable()[adapterId] = ipv6Gateway;
                }
            }
            ActionStatus status = succeeded ? ActionStatus.Success : ActionStatus.Failure;
            return status;
        }

        public ActionStatus UnblacklistAdapter(Guid adapterId)
        {
            NetworkInterface adapter = this.FindInterface(adapterId);
            if (adapter == null)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, TraceSwitches.Routing, "{0} : the interface was not found", new object[] { adapterId });
                return ActionStatus.Exception;
            }
            // An adapter already on DHCP is refused; IsDhcpEnabled also returns false when IPv4 or
            // its properties are unavailable, so such adapters go on to the command.
            if (this.IsDhcpEnabled(adapter))
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, TraceSwitches.Routing, "{0} : the interface is not using a static address", new object[] { adapterId });
                return ActionStatus.Exception;
            }
            string fileName = global::DORLATO.Dashboard.Interop.Properties.ExternalCommands.Default.NetSh;
            string arguments = string.Format(global::DORLATO.Dashboard.Interop.Properties.ExternalCommands.Default.ActivateDhcp,adapter.Name.Replace("\"", string.Empty));
            bool succeeded = NetworkRouteService.RunCommand(fileName, arguments);
            // Both families' entries are dropped; Remove on a missing key does nothing.
            if (succeeded)
            {
                NetworkRouteService.GetIPv4GatewayTable().Remove(adapterId);
                NetworkRouteService.GetIPv6GatewayTable().Remove(adapterId);
            }
            ActionStatus status = succeeded ? ActionStatus.Success : ActionStatus.Failure;
            return status;
        }

        /// <summary>
        /// The IPv4 gateway wins when both were recorded; the IPv6 table is checked only without an
        /// IPv4 entry, and gateway ends up null when neither has one.
        /// </summary>
        public bool TryGetGateway(Guid adapterId, out IPAddress gateway)
        {
            bool found;
            if (!NetworkRouteService.GetIPv4GatewayTable().TryGetValue(adapterId, out gateway))
            {
                found = NetworkRouteService.GetIPv6GatewayTable().TryGetValue(adapterId, out gateway);
            }
            else
            {
                found = true;
            }
            return found;
        }

        /// <summary>
        /// An exit code of zero counts as success and any other value as failure.
        /// </summary>
        private static bool RunCommand(string fileName, string arguments)
        {
            int exitCode = ForwardTableReader.RunProcess(fileName, arguments, true);
            bool succeeded = exitCode == 0;
            return succeeded;
        }
		
		/// <summary>
		/// Parses each interface's Id as a Guid, which throws FormatException for an Id not in Guid
		/// format; returns null when no interface matches.
		/// </summary>
		private NetworkInterface FindInterface(Guid adapterId)
		{
			NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            for (int index = 0; index < interfaces.Length; index++)
            {
                NetworkInterface candidate = interfaces[index];
                if (new Guid(candidate.Id) == adapterId)
                {
                    return candidate;
                }
            }
            return null;
		}
		
		private bool IsDhcpEnabled(NetworkInterface adapter)
		{
			IPInterfaceProperties properties;
			IPv4InterfaceProperties ipv4Properties;
            bool enabled;
            if (adapter.Supports(NetworkInterfaceComponent.IPv4))
            {
                properties = adapter.GetIPProperties();
                if (properties != null)
                {
                    ipv4Properties = properties.GetIPv4Properties();
                    enabled = ipv4Properties != null && ipv4Properties.IsDhcpEnabled;
                }
                else
                {
                    enabled = false;
                }
            }
            else
            {
                enabled = false;
            }
            return enabled;
		}

        /// <summary>
        /// All three outs are set first so every return path leaves them defined. A null return
        /// means no IPv4 support, no IP properties or no DNS-eligible IPv4 address, even if
        /// gateways were found.
        /// </summary>
        private UnicastIPAddressInformation GetIPv4Settings(NetworkInterface adapter, out IPAddress ipv4Gateway, out IPAddress ipv6Gateway, out bool hasIPv4Dns)
        {
            ipv4Gateway = null;
            ipv6Gateway = null;
            hasIPv4Dns = false;
            if (!adapter.Supports(NetworkInterfaceComponent.IPv4))
            {
                return null;
            }
            IPInterfaceProperties properties = adapter.GetIPProperties();
            if (properties == null)
            {
                return null;
            }
            // A later usable gateway of the same family overwrites an earlier one, and the loop
            // stops once both families are filled. Example: gateways A (IPv4), C (IPv4), B (IPv6)
            // give ipv4Gateway C; order A, B, C gives A because the loop breaks at B.
            foreach (GatewayIPAddressInformation gateway in properties.GatewayAddresses)
            {
                if (NetworkRouteService.IsUsableIPv4(gateway.Address))
                {
                    ipv4Gateway = gateway.Address;
                }
                else if (NetworkRouteService.IsUsableIPv6(gateway.Address))
                {
                    ipv6Gateway = gateway.Address;
                }
                if (ipv4Gateway != null && ipv6Gateway != null)
                {
                    break;
                }
            }
            foreach (IPAddress dnsAddress in properties.DnsAddresses)
            {
                if (dnsAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    hasIPv4Dns = true;
                    break;
                }
            }
            // The first DNS-eligible IPv4 unicast address is chosen; its IPv4Mask supplies the
            // mask for the static-address command.
            foreach (UnicastIPAddressInformation unicast in properties.UnicastAddresses)
            {
                if (unicast.Address.AddressFamily == AddressFamily.InterNetwork && unicast.IsDnsEligible)
                {
                    return unicast;
                }
            }
            return null;
        }

        /// <summary>
        /// Rejects ::, ::1 and any address outside the IPv6 family.
        /// </summary>
        private static bool IsUsableIPv6(IPAddress address)
        {
            bool usable = address.AddressFamily == AddressFamily.InterNetworkV6
                && !IPAddress.IPv6Any.Equals(address)
                && !IPAddress.Broadcast.Equals(address)
                && !IPAddress.IPv6Loopback.Equals(address)
                && !IPAddress.IPv6None.Equals(address);
            return usable;
        }

        private static bool IsUsableIPv4(IPAddress address)
        {
            bool usable = address.AddressFamily == AddressFamily.InterNetwork
                && !IPAddress.Any.Equals(address)
                && !IPAddress.Broadcast.Equals(address)
                && !IPAddress.Loopback.Equals(address)
                && !IPAddress.None.Equals(address);
            return usable;
        }
    }
}
