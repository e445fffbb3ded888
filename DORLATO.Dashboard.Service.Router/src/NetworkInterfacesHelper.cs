/*
 * Chooses the adapter that routes should use. Each system interface becomes an AdapterInfo
 * candidate only when it is up, can send and has a usable gateway, and the candidates are folded
 * pairwise through the comparer. Each gateway comes first from the interface's own gateway list,
 * then from the main route the routing helper holds for that interface index, then from the
 * caller's mainRoutes map. The comparer and the routing helper are static, built once when the
 * class is first used.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using DORLATO.DashBoard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Service.Router.BusinessEntities;
namespace DORLATO.Dashboard.Service.Router
{
	internal static class NetworkInterfacesHelper
	{
		/// <summary>
		/// Ranks interfaces by the configured type preferences, then by link speed. A positive
		/// result means the first argument is better.
		/// </summary>
		public static IComparer<NetworkInterface> NetworkInterfaceComparer { get; private set; }

		public static IAdminRoutingHelper2 RoutesHelper {get; set;}

		/// <summary>
		/// A static constructor runs once, before any member is used. So NetworkPreferences is read
		/// from settings only at that point, and QueueListenRouteChanges is called only once.
		/// </summary>
		static NetworkInterfacesHelper()
		{
			NetworkInterfaceComparer = new NetworkInterfaceComparer();
			RoutesHelper = Factory.Instance.AdminHelpers.CreateAdminRoutingHelper2();
			RoutesHelper.QueueListenRouteChanges();
		}

		/// <summary>
		/// Returns null when no interface qualifies. mainRoutes is keyed by interface index, and
		/// its gateways are used only when nothing else gives one.
		/// </summary>
		public static AdapterInfo GetBestAdapter(IDictionary<int, AdapterInfo> mainRoutes)
		{
			AdapterInfo bestAdapter = null;
			NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in adapters)
            {
            	bestAdapter = GetBest(bestAdapter, adapter, mainRoutes);
            }
            return bestAdapter;
		}

		private static AdapterInfo GetBest(AdapterInfo bestAdapter, NetworkInterface second, IDictionary<int, AdapterInfo> mainRoutes)
		{
			AdapterInfo adapter2 = GetAdapterInfo(second, mainRoutes);
			if (adapter2 == null)
				return bestAdapter;
			if (bestAdapter == null)
				return adapter2;
			// Comparison
			// 1 = adapter 1 is better
            // 0 = both are equal
            // -1 = adapter 2 is better
            int comparisonResult = NetworkInterfaceComparer.Compare(bestAdapter.NetworkInterface, adapter2.NetworkInterface);
			// A tie keeps the adapter already held, so among equal interfaces the one enumerated
			// first wins. For example, two adapters of the same type and speed compare as 0, and
			// the earlier one stays.
			if (comparisonResult >= 0)
				return bestAdapter;
			return adapter2;
		}

		private static AdapterInfo GetAdapterInfo(NetworkInterface netIntefrace, IDictionary<int, AdapterInfo> mainRoutes)
		{
			// Receive-only interfaces and interfaces that are not Up are never candidates.
			if (netIntefrace == null || netIntefrace.IsReceiveOnly
				|| netIntefrace.OperationalStatus != OperationalStatus.Up)
				return null;
			
			IPInterfaceProperties ipProps = netIntefrace.GetIPProperties();
			int index;
			// The IPv4 index is tried first, then the IPv6 one. An interface with neither is
			// skipped.
			if (!TryGetAdapterIndex(ipProps, out index))
				return null;
			IPAddress gatewayV4 = GetFirstValidGateway(ipProps, index, AddressFamily.InterNetwork);
			IPAddress gatewayV6 = GetFirstValidGateway(ipProps, index, AddressFamily.InterNetworkV6);
			AdapterInfo mainAdapter;
			// The caller's map is the last fallback, used only after the interface's gateway list
			// and the helper's main route both gave nothing.
			if (gatewayV4 == null && mainRoutes.TryGetValue(index, out mainAdapter))
				gatewayV4 = mainAdapter.GatewayV4;
			if (gatewayV6 == null && mainRoutes.TryGetValue(index, out mainAdapter))
				gatewayV6 = mainAdapter.GatewayV6;
			// A candidate needs a gateway in at least one address family.
			if (gatewayV4 == null && gatewayV6 == null)
				return null;
			var result = new AdapterInfo
			{
				InterfaceIndex = index,
				NetworkInterface = netIntefrace,
				IPProperties = ipProps,
				GatewayV4 = gatewayV4,
				GatewayV6 = gatewayV6
			};
			return result;
		}

		/// <summary>
		/// GetIPv4Properties and GetIPv6Properties throw NetworkInformationException when the
		/// protocol is not available on the interface. That exception is swallowed so the other
		/// family can still be tried.
		/// </summary>
		private static bool TryGetAdapterIndex(IPInterfaceProperties props, out int index)
		{
			try
			{
				var ipv4Props = props.GetIPv4Properties();
				if (ipv4Props != null)
				{
					index = ipv4Props.Index;
					return true;
				}
			}
			catch (NetworkInformationException) { }
			try
			{
				var ipv6Props = props.GetIPv6Properties();
				if (ipv6Props != null)
				{
					index = ipv6Props.Index;
					return true;
				}
			}
			catch (NetworkInformationException) { }
			index = 0;
			return false;
		}

		/// <summary>
		/// The first gateway in list order that has the requested family and is not rejected by
		/// IsInvalidIP wins.
		/// </summary>
		private static IPAddress GetFirstValidGateway(IPInterfaceProperties props, int index, AddressFamily family)
		{
			foreach (GatewayIPAddressInformation addr in props.GatewayAddresses)
			{
				if (addr.Address.AddressFamily == family && !IsInvalidIP(addr.Address))
					return addr.Address;
			}
			// When no listed gateway is usable, the next hop of the main route that the routing
			// helper stores for this index is used. Any family other than IPv4 or IPv6 returns
			// null.
			RouteInfo mainRoute;
			if (family == AddressFamily.InterNetwork)
			{
				if (RoutesHelper.TryGetMainRoutesV4(index, out mainRoute))
					return mainRoute.NextHop;
			}
			else if (family == AddressFamily.InterNetworkV6)
			{
				if (RoutesHelper.TryGetMainRoutesV6(index, out mainRoute))
					return mainRoute.NextHop;
			}
			return null;
		}

		// Compares IP-address to prohibited gateway addresses, 127.0.0.1 in particular
		private static bool IsInvalidIP(IPAddress ip)
		{
			return ip == null
				|| ip.Equals(IPAddress.Any)
				|| ip.Equals(IPAddress.IPv6Any)
				|| ip.Equals(IPAddress.None)
				|| ip.Equals(IPAddress.None)
				|| IPAddress.IsLoopback(ip);
		}
	}
}
