/*
 * Chooses between the extended and the legacy native forwarding table for listing, creating,
 * updating and deleting routes, converting between RouteInfo and the native row types through
 * RouteConverter. The extended path is used only when the CanUseVistaAndLaterRoutes setting is on
 * and the OS major version is at least 6. On such OS versions, create and update first raise the
 * route's metric to its interface's metric.
 */
namespace DORLATO.Dashboard.Interop
{
	using DORLATO.Dashboard.Core;
	using DORLATO.Dashboard.Core.BusinessEntities;
	using DORLATO.Dashboard.Core.Common;
	using System;
	using System.Collections.Generic;

    internal static class RouteOperations
    {
        /// <summary>
        /// Delegate for reading the extended table, created on the first extended GetRouteList call
        /// and reused afterwards.
        /// </summary>
        private static Function<IEnumerable<ForwardRowEx>> routeListExSource;

        /// <summary>
        /// Example: version 6.1 gives true, version 5.1 gives false.
        /// </summary>
        private static bool IsVistaOrLater()
        {
            bool result = global::System.Environment.OSVersion.Version.Major >= 6;
            return result;
        }
        
        private static bool CanUseRoutesEx()
        {
            bool result = global::DORLATO.Dashboard.Interop.Properties.GlobalSettings.Default.CanUseVistaAndLaterRoutes && RouteOperations.IsVistaOrLater();
            return result;
        }

        public static List<RouteInfo> GetRouteList()
        {
            if (RouteOperations.CanUseRoutesEx())
            {
                if (routeListExSource == null)
                {
                    routeListExSource = new Function<IEnumerable<ForwardRowEx>>(RouteOperations.ReadRouteListEx);
                }
                Function<IEnumerable<ForwardRowEx>> source = routeListExSource;
                List<RouteInfo> routes = RouteOperations.ConvertAll<ForwardRowEx, RouteInfo>(source, new Function<ForwardRowEx, RouteInfo>(RouteConverter.ToRouteInfoEx));
                return routes;
            }
            List<RouteInfo> legacyRoutes = RouteOperations.ConvertAll<ForwardRow, RouteInfo>(new Function<IEnumerable<ForwardRow>>(ForwardTableReader.GetForwardTable), new Function<ForwardRow, RouteInfo>(RouteConverter.ToRouteInfo));
            return legacyRoutes;
        }

        public static bool DeleteRouteEntry(RouteInfo route)
        {
            bool succeeded;
            if (RouteOperations.CanUseRoutesEx())
            {
                ForwardRowEx rowEx = RouteConverter.ToForwardRowEx(route);
                succeeded = ForwardTableReader.DeleteForwardEntry(rowEx);
            }
            else
            {
                ForwardRow row = RouteConverter.ToForwardRow(route);
                succeeded = ForwardTableReader.DeleteForwardEntry(row);
            }
            return succeeded;
        }
        
        public static bool CreateRouteEntry(RouteInfo route)
        {
            bool succeeded;
            // The metric adjustment checks only the OS version, not the setting, so it also runs
            // before legacy rows are created on version 6 or later.
            if (RouteOperations.IsVistaOrLater())
            {
                RouteOperations.AdjustMetric(route);
            }
            if (RouteOperations.CanUseRoutesEx())
            {
                ForwardRowEx rowEx = RouteConverter.ToForwardRowEx(route);
                succeeded = ForwardTableReader.CreateForwardEntry(rowEx);
            }
            else
            {
                ForwardRow row = RouteConverter.ToForwardRow(route);
                succeeded = ForwardTableReader.CreateForwardEntry(row);
            }
            return succeeded;
        }
        
        public static bool UpdateRouteEntry(RouteInfo route)
        {
            bool succeeded;
            if (RouteOperations.IsVistaOrLater())
            {
                RouteOperations.AdjustMetric(route);
            }
            if (RouteOperations.CanUseRoutesEx())
            {
                ForwardRowEx rowEx = RouteConverter.ToForwardRowEx(route);
                succeeded = ForwardTableReader.SetForwardEntry(rowEx);
            }
            else
            {
                ForwardRow row = RouteConverter.ToForwardRow(route);
                succeeded = ForwardTableReader.SetForwardEntry(row);
            }
            return succeeded;
        }
        
        /// <summary>
        /// Looks up the InterNetwork interface entry for the route's interface index and raises
        /// route.Metric to that entry's metric when lower, changing the caller's RouteInfo.
        /// Example: metric 5 with interface metric 25 becomes 25, while 30 stays 30. A nonzero
        /// lookup result leaves the metric unchanged.
        /// </summary>
        private static void AdjustMetric(RouteInfo route)
        {
            NativeInterfaceRow row = new NativeInterfaceRow();
            row.Family = AddressFamilyKind.InterNetwork;
            row.InterfaceIndex = route.InterfaceIndex;
            if (NativeIpHelper.GetIpInterfaceEntry(ref row) == 0)
            {
                if (route.Metric < row.Metric)
                {
                    route.Metric = row.Metric;
                }
            }
        }

        /// <summary>
        /// A row whose conversion throws is traced and skipped, so the list can be shorter than the
        /// table; exceptions from producing or enumerating the source are not caught here.
        /// </summary>
        private static List<R> ConvertAll<T, R>(Function<IEnumerable<T>> source, Function<T, R> converter)
        {
            List<R> results = new List<R>();
            foreach (T item in source.Invoke())
            {
                try
                {
                    R converted = converter.Invoke(item);
                    results.Add(converted);
                }
                catch (Exception exception)
                {
                    TraceWriter.WriteException(TraceWriterLevel.Error, TraceSwitches.Routing, exception);
                }
            }
            return results;
        }

        /// <summary>
        /// Requests AddressFamilyKind.Unspecified rather than a single family.
        /// </summary>
        private static IEnumerable<ForwardRowEx> ReadRouteListEx()
        {
            IEnumerable<ForwardRowEx> rows = ForwardTableReader.GetForwardTable(AddressFamilyKind.Unspecified);
            return rows;
        }
    }
}
