/*
 * Batches route changes. Callers queue RouteInfo entries with PrepareToAdd and PrepareToDelete.
 * Execute then deletes every queued route, creates every queued addition through RoutesHelper, and
 * empties each list once its loop finishes. After a successful delete, a default route is passed
 * to the helper as the main route for its interface and address family.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
namespace DORLATO.Dashboard.Service.Router
{
	internal class RouterActions
	{
		public IList<RouteInfo> ToAdd { get; private set; }

		public IList<RouteInfo> ToDelete { get; private set; }

		/// <summary>
		/// The constructor leaves this null, so it must be set before Execute runs with anything
		/// queued.
		/// </summary>
		public IAdminRoutingHelper2 RoutesHelper { get; set; }

		public RouterActions()
		{
			ToAdd = new List<RouteInfo>();
			ToDelete = new List<RouteInfo>();
		}

		public void PrepareToAdd(int interfaceIndex, IPAddress destination, IPAddress mask, byte prefixLength, IPAddress gateway)
		{
			RouteInfo entryToAdd = GetRoute(interfaceIndex, destination, mask, prefixLength, gateway);
			ToAdd.Add(entryToAdd);
		}

		public void PrepareToDelete(int interfaceIndex, IPAddress destination, IPAddress mask, byte prefixLength, IPAddress gateway)
		{
			RouteInfo entryToDelete = GetRoute(interfaceIndex, destination, mask, prefixLength, gateway);
			ToDelete.Add(entryToDelete);
		}

		/// <summary>
		/// Stores the mask and the prefix length exactly as given. Nothing checks that they agree.
		/// </summary>
		private static RouteInfo GetRoute(int interfaceIndex, IPAddress destination, IPAddress mask, byte prefixLength, IPAddress gateway)
		{
			var result = new RouteInfo();
			result.InterfaceIndex = interfaceIndex;
			result.Destination = destination;
			result.PrefixLength = prefixLength;
			result.Mask = mask;
			result.NextHop = gateway;
			return result;
		}

		public void Execute()
		{
			// Deletions run before additions, so a route queued in both lists ends up present.
			if (ToDelete.Count > 0)
			{
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Router, "Trying to delete {0} routes", ToDelete.Count);
				foreach (var route in ToDelete)
				{
					DisableRoute(route);
				}
				// A list is cleared only after its whole loop completes. If the helper throws,
				// every entry of that list, including ones already processed, stays queued.
				ToDelete.Clear();
			}
			if (ToAdd.Count > 0)
			{
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Router, "Trying to add {0} routes", ToAdd.Count);
				foreach (var route in ToAdd)
				{
					RoutesHelper.CreateRoute(route);
				}
				ToAdd.Clear();
			}

		}

		private void DisableRoute(RouteInfo route)
		{
			if (RoutesHelper.DeleteRoute(route))
			{
				if (IsDefaultRoute(route))
				{
					if (route.Destination.AddressFamily == AddressFamily.InterNetwork)
					{
						RoutesHelper.SetMainRoutesV4(route.InterfaceIndex, route);
					}
					else if (route.Destination.AddressFamily == AddressFamily.InterNetworkV6)
					{
						RoutesHelper.SetMainRoutesV6(route.InterfaceIndex, route);
					}
				}
			}
		}

		/// <summary>
		/// IPAddress.Equals returns false for a null destination, so a route without a destination
		/// is never treated as a default route.
		/// </summary>
		public static bool IsDefaultRoute(RouteInfo row)
		{
			return IPAddress.Any.Equals(row.Destination) || IPAddress.IPv6Any.Equals(row.Destination);
		}
	}
}
