using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using Factory = DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.Service.Router.BusinessEntities;
using DORLATO.Dashboard.Service.Router.Properties;

namespace DORLATO.Dashboard.Service.Router
{
	/// <summary>
	/// Watches network address and route-table changes and, when no authorized gateway is present
	/// and no ping target answers, rewrites the route table so traffic goes through one chosen
	/// adapter. It reads routes into per-interface default gateways, checks them, picks an adapter,
	/// then queues route additions and deletions in a RouterActions and executes them. In
	/// restricted mode, only the DNS servers and the configured destinations are routed through
	/// that adapter.
	/// </summary>
	public class RouterHelper : RefreshService
	{
		#region RefreshService override

		public override string FriendlyName
		{
			get { return "RouterService"; }
		}

		#endregion

		/// <summary>
		/// Used to read routes and raises RoutesChanges. It is handed to every RouterActions, so
		/// changes are applied through the same helper that reports them.
		/// </summary>
		private IAdminRoutingHelper2 RoutesHelper
		{
			get;
			set;
		}
		/// <summary>
		/// Set by every Refresh and cleared at the start of DoWork, so a change that arrives while
		/// a pass runs stays true and is re-queued in OnJobEnd.
		/// </summary>
		protected Boolean HasPendingWork
		{
			get;
			private set;
		}

		public RouterHelper()
		{
			ExecuteAtStart = true;

			AvoidQuickRefresh = true;
			TaskManager = Factory.Instance.Helpers.CreateTaskManager();

			RoutesHelper = NetworkInterfacesHelper.RoutesHelper;
		}

		#region State management

		protected override void OnStarted()
		{
			// When disabled, the service stops before subscribing, so no change ever triggers a
			// pass.
			if (RoutesSettings.Default.Enabled == false)
			{
				Stop();
				return;
			}

			ListenEvents();
			
			base.OnStarted();
		}
		protected override void OnSuspended()
		{
			RemoveEvents();

			base.OnSuspended();
		}
		protected override void OnStopped()
		{
			RemoveEvents();

			base.OnStopped();
		}

		#endregion
		#region Events

		void ListenEvents()
		{
			// Address changes and route-table changes share one handler, so either one leads to a
			// Refresh.
			NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;

			RoutesHelper.RoutesChanges += NetworkChange_NetworkAddressChanged;
		}
		void RemoveEvents()
		{
			NetworkChange.NetworkAddressChanged -= NetworkChange_NetworkAddressChanged;

			RoutesHelper.RoutesChanges -= NetworkChange_NetworkAddressChanged;
		}

		void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
		{
			Refresh();
		}

		#endregion

		public override void Refresh()
		{
			// Set before handing off to the base class, so OnJobEnd can tell that a request
			// arrived while a pass was already running.
			HasPendingWork = true;

			base.Refresh();
		}

		protected override void DoWork()
		{
			// Cleared before the work rather than after it. A Refresh raised during CoerceRoutes,
			// including one caused by this pass's own route edits, leaves the flag true.
			HasPendingWork = false;

			CoerceRoutes();
		}

		/// <summary>
		/// Actions when the service has ended his work stack
		/// </summary>
		protected override void OnJobEnd()
		{
			base.OnJobEnd();

			// A change seen during the pass schedules one more pass. The next pass finds nothing
			// to add or delete once the routes are stable.
			if (HasPendingWork)
			{
				Refresh();

				TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Router, "Pending work refreshed");
			}
		}

		private void CoerceRoutes()
		{
			// fetch IP routes
			var rows = RoutesHelper.GetRoutes();
			// Keyed by interface index; holds the IPv4 and IPv6 default gateways of each
			// interface.
			var mainRoutes = GetMainRoutes(rows);

			// void if network is OK
			Boolean isAuthorizedIp = CheckAuthorizedIp(mainRoutes.Values);
			// A configured gateway present means the network is trusted, so routes are left as
			// they are.
			if (isAuthorizedIp)
			{
				TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.Router, "Authorized IP detected");
				return;
			}

			// Any answering ping host means connectivity works, so routes are not touched either.
			Boolean isPingOk = CheckPing();
			if (isPingOk)
			{
				TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.Router, "Check ping succeeded");
				return;
			}

			// A null adapter means no candidate was found, and the pass ends without changes.
			AdapterInfo defaultAdapter = NetworkInterfacesHelper.GetBestAdapter(mainRoutes);
			if (defaultAdapter != null)
			{
				CoerceRoutes(rows, defaultAdapter);
			}
		}

		/// <summary>
		/// Returns true at the first pair of adapter gateway and configured address that match,
		/// checking both families. With no configured addresses it returns false without scanning.
		/// </summary>
		private Boolean CheckAuthorizedIp(IEnumerable<AdapterInfo> adapters)
		{
			if (RoutesSettings.Default.AuthorizedIps == null ||
			    RoutesSettings.Default.AuthorizedIps.Length == 0)
			{
				return false;
			}

			foreach (AdapterInfo adapter in adapters)
			{
				foreach (NetworkAddress address in RoutesSettings.Default.AuthorizedIps)
				{
					if (address.IsMatch(adapter.GatewayV4) ||
					    address.IsMatch(adapter.GatewayV6))
					{
						return true;
					}
				}
			}

			TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.Router, "No authorized IP detected");

			return false;
		}

		private Boolean CheckPing()
		{
			// Hosts are tried in order and the first success ends the loop. An empty list yields
			// false.
			foreach (String host in RoutesSettings.Default.PingTest)
			{
				var isPingSucceeded = CheckPing(host, RoutesSettings.Default.NoLoopbackPingTest);
				if (isPingSucceeded)
				{
					return true;
				}
			}

			return false;
		}

		private static Boolean CheckPing(String host, Boolean noLoopback)
		{
			if (String.IsNullOrEmpty(host))
			{
				return false;
			}

			IPAddress[] addresses;
			// With noLoopback set, a host that resolves only to loopback counts as failed. If
			// resolution fails, the ping still goes ahead by name.
			if (noLoopback && TryGetIP(host, out addresses))
			{
				if (AreAllLoopback(addresses))
				{
					return false;
				}
			}

			try
			{
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.Router, "Ping of {0}", host);

				Ping pingSender = new Ping();
				PingReply reply = pingSender.Send(host);
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.Router, "Ping status is {0}", reply.Status);

				// Any status other than Success, such as a timeout, gives false.
				return reply.Status == IPStatus.Success;
			}
			catch (PingException e)
			{
				var baseException = e.GetBaseException().Message;
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.Router, "Ping failed with error message {0}", baseException);

				return false;
			}
			catch (Exception e)
			{
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.Router, e);
				return false;
			}
		}

		private static Boolean AreAllLoopback(IPAddress[] addresses)
		{
			// A null or empty lookup result is not treated as all-loopback, so it does not block
			// the ping.
			if (addresses == null ||
			    addresses.Length == 0)
			{
				return false;
			}

			foreach (IPAddress address in addresses)
			{
				if (IPAddress.IsLoopback(address) == false)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Only default routes are kept, and each interface gets one entry. Example: default routes
		/// via gateway A and gateway B on interface 5 (IPv4 and IPv6) and via gateway C on
		/// interface 7 give {5: V4 A, V6 B; 7: V4 C}. A second default route of the same family on
		/// an interface overwrites the first.
		/// </summary>
		private Dictionary<Int32, AdapterInfo> GetMainRoutes(List<RouteInfo> routes)
		{
			Dictionary<Int32, AdapterInfo> list = new Dictionary<int, AdapterInfo>();

			foreach (RouteInfo row in routes)
			{
				if (RouterActions.IsDefaultRoute(row))
				{
					AdapterInfo actionInfo;
					if (list.TryGetValue(row.InterfaceIndex, out actionInfo) == false)
					{
						actionInfo = new AdapterInfo
						             	{
						             		InterfaceIndex = row.InterfaceIndex,
						             	};
						list.Add(row.InterfaceIndex, actionInfo);
					}

					// Next hops of any other family leave both gateways unchanged.
					switch (row.NextHop.AddressFamily)
					{
						case AddressFamily.InterNetwork:

							actionInfo.GatewayV4 = row.NextHop;

							break;

						case AddressFamily.InterNetworkV6:

							actionInfo.GatewayV6 = row.NextHop;

							break;
					}
				}
			}

			return list;
		}

		private void CoerceRoutes(List<RouteInfo> routes, AdapterInfo adapter)
		{
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.Router, "Selecting {0} as main adapter using IPv4 {1} & IPv6 {2} gateways", adapter.NetworkInterface.Description, adapter.GatewayV4, adapter.GatewayV6);

			// An adapter whose description matches an ignore pattern stops the pass before any
			// route is queued.
			if (RoutesSettings.Default.IgnoredAdaptersRegex != null)
			{
				foreach (String regex in RoutesSettings.Default.IgnoredAdaptersRegex)
				{
					if (RegexHelper.IsRegexMatch(adapter.NetworkInterface.Description, regex))
					{
						TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Router, "adapter '{0}' match '{1}' pattern, so it's ignored", adapter.NetworkInterface.Description, regex);
						return;
					}
				}
			}

			RouterActions actions = new RouterActions { RoutesHelper = RoutesHelper };

			var isRestrictedMode = IsRestrictedRoutesMode();
			// DNS routes are executed first because PrepareRestrictedRoutes resolves host names,
			// and those lookups then run with the new DNS routes in place.
			if (isRestrictedMode)
			{
				PrepareDnsRoutes(routes, adapter, actions);

				actions.Execute();

				PrepareRestrictedRoutes(adapter, actions);
			}

			CoerceCurrentRoutes(routes, adapter, isRestrictedMode, actions);

			actions.Execute();
		}

		private static Boolean IsRestrictedRoutesMode()
		{
			RouteDestination[] routes = RoutesSettings.Default.RestrictedRoutes;
			// Restricted mode needs both the flag and at least one destination.
			return RoutesSettings.Default.RestrictedModeEnabled &&
			       routes != null &&
			       routes.Length > 0;
		}

		private static void PrepareDnsRoutes(IList<RouteInfo> routes, AdapterInfo adapter, RouterActions actions)
		{
			// Queues host routes to each DNS server through the adapter's matching-family
			// gateways.
			PrepareToAdd(adapter, actions, adapter.IPProperties.DnsAddresses, null, null);
			// Nothing queued, for example no DNS servers or no gateway of their family, means
			// existing routes need no reconciling.
			if (actions.ToAdd.Count == 0)
			{
				return;
			}

			foreach (RouteInfo row in routes)
			{
				if (RouterActions.IsDefaultRoute(row) == false)
				{
					// Drops queued routes that already exist and queues deletion of routes that
					// have the same destination but differ.
					PrepareRemoveOldRoute(adapter, actions, row);
				}
			}
		}

		private static void PrepareRestrictedRoutes(AdapterInfo adapter, RouterActions actions)
		{
			if (RoutesSettings.Default.RestrictedRoutes == null)
			{
				return;
			}

			foreach (RouteDestination destination in RoutesSettings.Default.RestrictedRoutes)
			{
				IPAddress[] addresses;
				// Destinations that cannot be resolved are skipped.
				if (TryGetIP(destination.Host, out addresses))
				{
					IPAddress mask;
					// An empty or unparsable mask falls back to the prefix length, or to a
					// single-host mask.
					if (String.IsNullOrEmpty(destination.Mask) ||
						IPAddress.TryParse(destination.Mask, out mask) == false)
					{
						mask = null;
					}
					
					PrepareToAdd(adapter, actions, addresses, mask, destination.PrefixLength);
				}
			}
		}

		/// <summary>
		/// Queues deletion of default routes on every other interface. The chosen adapter's own
		/// default routes are kept in normal mode but deleted in restricted mode. hasGateway drops
		/// to false once the adapter is found to have a default route already. In restricted mode,
		/// other routes are reconciled against the queued additions.
		/// </summary>
		private void CoerceCurrentRoutes(IList<RouteInfo> routes, AdapterInfo adapter, Boolean isRestrictedMode, RouterActions actions)
		{
			Boolean hasGateway = true;
			foreach (RouteInfo row in routes)
			{
				if (RouterActions.IsDefaultRoute(row))
				{
					if (row.InterfaceIndex == adapter.InterfaceIndex)
					{
						hasGateway = false;

						if (isRestrictedMode)
						{
							actions.ToDelete.Add(row);
						}
					}
					else
					{
						actions.ToDelete.Add(row);
					}
				}
				else if (isRestrictedMode)
				{
					PrepareRemoveOldRoute(adapter, actions, row);
				}
			}
			
			// Default routes through the adapter's gateways are re-added only when it had none and
			// the mode is not restricted.
			if (hasGateway && isRestrictedMode == false)
			{
				if (adapter.GatewayV4 != null)
				{
					PrepareToAddDefault(adapter.InterfaceIndex, adapter.GatewayV4, actions);
				}
				if (adapter.GatewayV6 != null)
				{
					PrepareToAddDefault(adapter.InterfaceIndex, adapter.GatewayV6, actions);
				}
			}
		}

		private static void PrepareToAdd(AdapterInfo adapter, RouterActions actions, IEnumerable<IPAddress> addresses, IPAddress mask, Byte? prefixLength)
		{
			foreach (IPAddress address in addresses)
			{
				if (adapter.GatewayV4 != null)
				{
					PrepareToAdd(adapter.InterfaceIndex, adapter.GatewayV4, actions, address, mask, prefixLength);
				}
				if (adapter.GatewayV6 != null)
				{
					PrepareToAdd(adapter.InterfaceIndex, adapter.GatewayV6, actions, address, mask, prefixLength);
				}
			}
		}

		private static void PrepareToAdd(Int32 index, IPAddress gateway, RouterActions actions, IPAddress ip, IPAddress mask, Byte? prefixLength)
		{
			// Skips a route to the gateway itself and any address whose family differs from the
			// gateway. For example, an IPv6 DNS server paired with an IPv4 gateway queues nothing.
			if (gateway.Equals(ip) == false &&
			    ip.AddressFamily == gateway.AddressFamily)
			{
				if (ip.AddressFamily == AddressFamily.InterNetwork)
				{
					if (mask == null)
					{
						// With no mask, the prefix length gives it. With no mask or prefix, the
						// route is a single host: prefix 32 for IPv4 and 128 for IPv6.
						mask = prefixLength.HasValue ? GetMaskV4(prefixLength.Value) : IPAddress.None;
					}
					// Mask and prefix length describe the same destination, so that the route
					// read back later is the same row (see IsSameRow) and is not replaced again.
					prefixLength = prefixLength ??
					               GetPrefixLength(mask);
				}
				else
				{
					// For IPv6, a missing prefix becomes 128 even when a mask is given.
					if (mask == null)
					{
						mask = IPAddress.IPv6None;
					}
					prefixLength = prefixLength ??
					               128;
				}
				actions.PrepareToAdd(index, ip, mask, prefixLength.Value, gateway);
			}
		}

		private static IPAddress GetMaskV4(Byte prefixLength)
		{
			// Prefixes above 32 are clamped. Zero is special-cased because C# masks a 32-bit shift
			// count, so shifting by 32 would leave all ones. Example: 24 gives 0xFFFFFF00, written
			// high byte first as 255.255.255.0.
			Int32 bits = Math.Min((Int32)prefixLength, 32);
			UInt32 mask = bits == 0 ? 0u : UInt32.MaxValue << (32 - bits);
			return new IPAddress(new[] { (Byte)(mask >> 24), (Byte)(mask >> 16), (Byte)(mask >> 8), (Byte)mask });
		}

		private static Byte GetPrefixLength(IPAddress mask)
		{
			// Counts the leading one bits of the mask.
			Byte length = 0;
			foreach (Byte part in mask.GetAddressBytes())
			{
				for (Int32 bit = 7; bit >= 0 && (part & (1 << bit)) != 0; bit--)
				{
					length++;
				}
				if (part != 0xFF)
				{
					break;
				}
			}
			return length;
		}

		private static void PrepareToAddDefault(Int32 index, IPAddress gateway, RouterActions actions)
		{
			if (gateway.AddressFamily == AddressFamily.InterNetwork)
			{
				// A default route has Any as both destination and mask, with prefix 0.
				actions.PrepareToAdd(index, IPAddress.Any, IPAddress.Any, 0, gateway);
			}
			else
			{
				actions.PrepareToAdd(index, IPAddress.IPv6Any, IPAddress.IPv6Any, 0, gateway);
			}
		}


		private static void PrepareRemoveOldRoute(AdapterInfo adapterInfo, RouterActions actions, RouteInfo currentRow)
		{
			// Walks backwards so that RemoveAt does not shift entries not yet visited.
			for (int i = actions.ToAdd.Count - 1; i >= 0; i--)
			{
				RouteInfo routeToAdd = actions.ToAdd[i];
				if (HaveSameDestination(currentRow, routeToAdd))
				{
					if (IsSameRow(currentRow, routeToAdd))
					{
						actions.ToAdd.RemoveAt(i);
					}
					else
					{
						actions.ToDelete.Add(currentRow);
					}
				}
			}
		}
		private static Boolean HaveSameDestination(RouteInfo first, RouteInfo second)
		{
			return AreIpEqual(first.Destination, second.Destination);
		}

		private static Boolean IsSameRow(RouteInfo first, RouteInfo second)
		{
			if (first.InterfaceIndex != second.InterfaceIndex)
			{
				return false;
			}
			if (AreIpEqual(first.NextHop, second.NextHop) == false)
			{
				return false;
			}
			if (AreIpEqual(first.Destination, second.Destination) == false)
			{
				return false;
			}
			// Masks are compared only when both rows have one; otherwise prefix lengths decide.
			if (first.Mask != null && second.Mask != null)
			{
				return AreIpEqual(first.Mask, second.Mask);
			}
			return first.PrefixLength == second.PrefixLength;
		}

		private static Boolean AreIpEqual(IPAddress first, IPAddress second)
		{
			// The static Equals treats two nulls as equal and one null as unequal.
			return Equals(first, second);
		}

		private static Boolean TryGetIP(String host, out IPAddress[] addresses)
		{
			try
			{
				if (String.IsNullOrEmpty(host))
				{
					addresses = null;
					return false;
				}

				IPAddress address;
				// A literal address is returned without any name lookup.
				if (IPAddress.TryParse(host, out address))
				{
					addresses = new[] { address };
					return true;
				}

				addresses = IPHelper.GetAddresses(host);
				return true;
			}
			catch (Exception e)
			{
				// If the first lookup throws, a second lookup through Dns is tried. Both
				// exceptions are logged only when both lookups fail.
				try
				{
					addresses = Dns.GetHostByName(host).AddressList;
					return true;
				}
				catch (Exception ex)
				{
					TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Router, "First exception");
					TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.Router, e);
					TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Router, "Second exception");
					TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.Router, ex);

					addresses = null;
					return false;
				}
			}
		}
	}
}
