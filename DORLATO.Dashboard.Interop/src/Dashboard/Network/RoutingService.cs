/*
 * Adjusts interface metrics and per-address routes for three tracked adapters (RAS, NDIS and Wifi)
 * and reports per-interface traffic statistics. RefreshRoutes picks one of two modes.
 * MakeAllAutomatic updates every default-route interface with no metric. ChangeDefaultRoutes
 * classifies the default routes under an exclusive lock on AllAdapters and assigns stepped
 * metrics. Every route write goes through the admin routing helper, which must be set with
 * SetAdminRoutingHelper first. The automaticRoutingActive flag records which mode ran last.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using ConnectionErrorType = DORLATO.DashBoard.Core.BusinessEntities.ConnectionErrorType;
namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Adapters come from the AdapterMonitor base: RasAdapter, NdisAdapter and WifiAdapter are the
    /// tracked slots, and AllAdapters is keyed by interface index. An adapter whose Index is 0
    /// counts as absent for route adding, route removal and best-route checks.
    /// </summary>
    internal sealed class RoutingService : AdapterMonitor, DORLATO.Dashboard.Core.Interfaces.IAdaptersHelper, DORLATO.Dashboard.Core.Interfaces.IRoutingHelper, DORLATO.Dashboard.Core.Interfaces.IService
    {
        /// <summary>
        /// Must be assigned before UpdateAdapterInterface, AddAdapterRoute or RemoveAdapterRoute2
        /// run, because they call through it directly.
        /// </summary>
        private DORLATO.Dashboard.Core.Interfaces.IAdminRoutingHelper adminRoutingHelper;
        private bool useAutomaticRoutes;
        /// <summary>
        /// This flag is true after construction and after MakeAllAutomatic, and false after
        /// ApplyDefaultRoutes. MakeAllAutomatic does nothing while it is true, so a new automatic
        /// pass needs a default-route rearrangement in between.
        /// </summary>
        private bool automaticRoutingActive;
        private bool canChangeRoutes;
        private System.Collections.Generic.IList<DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType> connectionsPriorities;
        /// <summary>
        /// Marking automatic routing active at start means the first MakeAllAutomatic call is
        /// skipped.
        /// </summary>
        public RoutingService()
        {
            this.CanChangeRoutes = true;
            this.SetAutomaticRoutingActive(true);
        }
        public override string FriendlyName
        {
            get
            {
                return ResourceKeyResolver.GetString(-778096889);
            }
        }
        public DORLATO.Dashboard.Core.Interfaces.IAdminRoutingHelper GetAdminRoutingHelper()
        {
            return this.adminRoutingHelper;
        }
        public void SetAdminRoutingHelper(DORLATO.Dashboard.Core.Interfaces.IAdminRoutingHelper value)
        {
            this.adminRoutingHelper = value;
        }
        public bool UseAutomaticRoutes
        {
            get
            {
                return this.useAutomaticRoutes;
            }
            set
            {
                this.useAutomaticRoutes = value;
            }
        }
        public bool IsAutomaticRoutingActive()
        {
            return this.automaticRoutingActive;
        }
        private void SetAutomaticRoutingActive(bool value)
        {
            this.automaticRoutingActive = value;
        }
        public bool CanChangeRoutes
        {
            get
            {
                return this.canChangeRoutes;
            }
            set
            {
                this.canChangeRoutes = value;
            }
        }
        public System.Collections.Generic.IList<DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType> ConnectionsPriorities
        {
            get
            {
                return this.connectionsPriorities;
            }
            set
            {
                this.connectionsPriorities = value;
            }
        }
        /// <summary>
        /// Acts only when both this instance and the global CanRearrangeRoutes setting allow
        /// changes. UseAutomaticRoutes then picks MakeAllAutomatic or ChangeDefaultRoutes.
        /// </summary>
        public void RefreshRoutes()
        {
            bool flag = !this.CanChangeRoutes || !DORLATO.Dashboard.Interop.Properties.GlobalSettings.Default.CanRearrangeRoutes;
            if (!flag)
            {
                flag = !this.UseAutomaticRoutes;
                if (!flag)
                {
                    this.MakeAllAutomatic();
                }
                else
                {
                    this.ChangeDefaultRoutes();
                }
            }
        }
        public void ChangeDefaultRoutes()
        {
            bool flag = !this.CanChangeRoutes || !DORLATO.Dashboard.Interop.Properties.GlobalSettings.Default.CanRearrangeRoutes;
            if (!flag)
            {
                // AllAdapters is held exclusively for the whole rearrangement, during which
                // adapters are looked up by index and their Metric values are rewritten.
                this.AllAdapters.ExecuteLocked(LockType.Exclusive, new DORLATO.Dashboard.Core.Common.Procedure(this.ApplyDefaultRoutes));
            }
        }
        /// <summary>
        /// The mobile adapter is RAS if it has a default route, otherwise NDIS. Its metric is not
        /// changed; it only sets the base. Example: RasAdapter.Metric is 10 and there are two other
        /// default routes. baseMetric becomes 15, Wifi gets metric 15 with range 10, and the other
        /// interfaces, in ascending order of current metric, get 15 and 20. With no mobile route,
        /// Wifi and the others start at 5. With no Wifi route either, the others get no metric and
        /// step 0.
        /// </summary>
        private void ApplyDefaultRoutes()
        {
            this.SetAutomaticRoutingActive(false);
            ForwardRow? rasRoute;
            ForwardRow? ndisRoute;
            ForwardRow? wifiRoute;
            System.Collections.Generic.List<ForwardRow> otherRoutes;
            this.ClassifyDefaultRoutes(out rasRoute, out ndisRoute, out wifiRoute, out otherRoutes);
            int baseMetric = 5;
            bool flag = !rasRoute.HasValue && !ndisRoute.HasValue;
            if (!flag)
            {
                DORLATO.DashBoard.Core.BusinessEntities.Adapter adapter = rasRoute.HasValue ? this.RasAdapter : this.NdisAdapter;
                DORLATO.Dashboard.Core.TraceWriter.WriteFormattedLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Info, TraceSwitches.Routing, ResourceKeyResolver.GetString(-778096791), new object[]
                {
                    adapter.Metric,
                    adapter.FriendlyName
                });
                baseMetric = adapter.Metric + 5;
                flag = !wifiRoute.HasValue;
                if (!flag)
                {
                    this.UpdateAdapterInterface(this.WifiAdapter, true, new int?(baseMetric), new int?(otherRoutes.Count * 5));
                }
                this.UpdateRouteInterfaces(otherRoutes, true, new int?(baseMetric), 5);
            }
            else
            {
                flag = !wifiRoute.HasValue;
                if (!flag)
                {
                    this.UpdateAdapterInterface(this.WifiAdapter, false, new int?(baseMetric), new int?(otherRoutes.Count * 5));
                    this.UpdateRouteInterfaces(otherRoutes, false, new int?(baseMetric), 5);
                }
                else
                {
                    this.UpdateRouteInterfaces(otherRoutes, false, default(int?), 0);
                }
            }
            DORLATO.Dashboard.Core.TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Info, TraceSwitches.Routing, ResourceKeyResolver.GetString(-778096802));
        }
        /// <summary>
        /// Only routes with destination 0 are considered. Each is matched by interface index
        /// against RAS, then NDIS, then Wifi, and the rest go into otherRoutes, sorted by ascending
        /// ForwardMetric1. If an adapter owns several default routes, the last one enumerated is
        /// kept.
        /// </summary>
        private void ClassifyDefaultRoutes(out ForwardRow? rasRoute, out ForwardRow? ndisRoute, out ForwardRow? wifiRoute, out System.Collections.Generic.List<ForwardRow> otherRoutes)
        {
            rasRoute = default(ForwardRow?);
            ndisRoute = default(ForwardRow?);
            wifiRoute = default(ForwardRow?);
            otherRoutes = new System.Collections.Generic.List<ForwardRow>();
            foreach (ForwardRow route in ForwardTableReader.EnumerateRoutes())
            {
                bool flag = route.ForwardDest != 0;
                if (!flag)
                {
                    flag = (this.RasAdapter.Index == route.ForwardIfIndex);
                    if (!flag)
                    {
                        flag = (this.NdisAdapter.Index == route.ForwardIfIndex);
                        if (!flag)
                        {
                            flag = (this.WifiAdapter.Index == route.ForwardIfIndex);
                            if (!flag)
                            {
                                otherRoutes.Add(route);
                            }
                            else
                            {
                                wifiRoute = new ForwardRow?(route);
                            }
                        }
                        else
                        {
                            ndisRoute = new ForwardRow?(route);
                        }
                    }
                    else
                    {
                        rasRoute = new ForwardRow?(route);
                    }
                }
            }
            otherRoutes.Sort(new System.Comparison<ForwardRow>(RoutingService.CompareMetrics));
        }
        /// <summary>
        /// Walks the routes in order, gives the current metric to the adapter owning each route's
        /// interface, and then advances the metric by step. Example: metric 5 and step 5 over three
        /// known interfaces yield 5, 10 and 15. A route whose interface is not in AllAdapters is
        /// skipped and does not advance the metric. A null metric stays null.
        /// </summary>
        private void UpdateRouteInterfaces(System.Collections.Generic.IEnumerable<ForwardRow> routes, bool isDefault, int? metric, int step)
        {
            isDefault = false;
            foreach (ForwardRow route in routes)
            {
                DORLATO.DashBoard.Core.BusinessEntities.Adapter adapter;
                bool flag2 = this.AllAdapters.TryGetValue(route.ForwardIfIndex, out adapter);
                if (flag2)
                {
                    this.UpdateAdapterInterface(adapter, isDefault, metric, default(int?));
                    flag2 = (null != metric);
                    if (flag2)
                    {
                        int? current = metric;
                        int increment = step;
                        metric = ((null != current) ? new int?(current.Value + increment) : default(int?));
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing when CanChangeRoutes is false. The gateway is packed from
        /// IPAddress.Address, or 0 when there is none. A successful update with a metric stores
        /// that metric on the adapter, so a later ApplyDefaultRoutes uses it as its base. A null
        /// metric or a failed update leaves adapter.Metric unchanged; a failure is only traced.
        /// </summary>
        private void UpdateAdapterInterface(DORLATO.DashBoard.Core.BusinessEntities.Adapter adapter, bool isDefault, int? metric, int? range)
        {
            bool flag4 = !this.CanChangeRoutes;
            if (!flag4)
            {
                isDefault = false;
                DORLATO.Dashboard.Core.TraceWriter.WriteFormattedLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Info, TraceSwitches.Routing, ResourceKeyResolver.GetString(-778096715), new object[]
                {
                    metric,
                    range,
                    adapter.FriendlyName
                });
                int gateway = (adapter.GatewayAddress != null) ? (int)adapter.GatewayAddress.Address : 0;
                flag4 = !this.GetAdminRoutingHelper().UpdateInterface(adapter.Index, gateway, isDefault, metric, range);
                if (!flag4)
                {
                    flag4 = metric != null;
                    if (flag4)
                    {
                        int newMetric = metric.Value;
                        adapter.Metric = newMetric;
                    }
                }
                else
                {
                    DORLATO.Dashboard.Core.TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Info, TraceSwitches.Routing, ResourceKeyResolver.GetString(-778096664));
                }
            }
        }
        /// <summary>
        /// On Windows 7 and later this calls GetIfEntry2 with a StatsQueryV4 object, and on earlier
        /// versions GetIfEntry with a StatsQueryV6 struct passed by ref. Only a return of 0 counts
        /// as success; any other code gives null.
        /// </summary>
        private static StatsHandle QueryInterfaceStats(int index)
        {
            if (DORLATO.Dashboard.Core.Helpers.WindowsVersions.IsEqualOrAbove(DORLATO.Dashboard.Core.Helpers.WindowsBrand.Win7))
            {
                StatsQueryV4 query = new StatsQueryV4();
                query.InterfaceIndex = index;
                uint num = NativeIpHelper.GetIfEntry2(query);
                bool flag = num == 0u;
                if (flag)
                {
                    return NetworkMapper.ToNetworkStatisticsFromRecord(query);
                }
            }
            else
            {
                StatsQueryV6 row = new StatsQueryV6
                {
                    Index = index
                };
                uint num = NativeIpHelper.GetIfEntry(ref row);
                bool flag = num == 0u;
                if (flag)
                {
                    return NetworkMapper.ToNetworkStatistics(row);
                }
            }
            return null;
        }
        /// <summary>
        /// Index 0 returns ConnectionStats.Empty without a native call, and so does a failed query.
        /// Byte totals and speed come straight from the handle, while each of the five error
        /// counters is added under its own error type.
        /// </summary>
        internal static DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats GetConnectionStats(int index)
        {
            bool flag = index != 0;
            if (flag)
            {
                StatsHandle stats = RoutingService.QueryInterfaceStats(index);
                flag = (stats != null);
                if (flag)
                {
                    DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats result = new DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats
                    {
                        TotalBytesReceived = stats.GetBytesReceived(),
                        TotalBytesSent = stats.GetBytesSent(),
                        Speed = stats.GetSpeed()
                    };
                    result.AddError(ConnectionErrorType.Errors, stats.GetErrors());
                    result.AddError(ConnectionErrorType.Discards, stats.GetDiscards());
                    result.AddError(ConnectionErrorType.Unknown, stats.GetUnknownProtocols());
                    result.AddError(ConnectionErrorType.Interrupted, stats.GetInterruptions());
                    result.AddError(ConnectionErrorType.OutOfRange, stats.GetOutOfRange());
                    return result;
                }
            }
            return DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats.Empty;
        }
        /// <summary>
        /// A null adapter, or one whose Index is 0, yields ConnectionStats.Empty.
        /// </summary>
        public DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats GetStats(DORLATO.DashBoard.Core.BusinessEntities.Adapter adapter)
        {
            bool flag = adapter == null;
            DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats result;
            if (flag)
            {
                result = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats.Empty;
            }
            else
            {
                result = RoutingService.GetConnectionStats(adapter.Index);
            }
            return result;
        }
        public bool IsWifiReady
        {
            get
            {
                return this.WifiAdapter.State == DORLATO.DashBoard.Core.BusinessEntities.AdapterState.Connected;
            }
        }
        /// <summary>
        /// Clearing Id and Index makes route operations treat RAS as absent until its index is
        /// filled in again. The old name is read first because AdaptersChanged is raised only when
        /// both the old and new names are non-empty. Setting the first name, or clearing it, raises
        /// nothing.
        /// </summary>
        public DORLATO.DashBoard.Core.BusinessEntities.Adapter SetRas(string name)
        {
            string friendlyName = this.RasAdapter.FriendlyName;
            DORLATO.Dashboard.Core.TraceWriter.WriteFormattedLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, TraceSwitches.Routing, ResourceKeyResolver.GetString(-778096700), new object[]
            {
                name
            });
            this.RasAdapter.Id = Guid.Empty;
            this.RasAdapter.FriendlyName = name;
            this.RasAdapter.Index = 0;
            bool flag = string.IsNullOrEmpty(friendlyName) || string.IsNullOrEmpty(name);
            if (!flag)
            {
                this.OnAdaptersChanged(System.EventArgs.Empty);
            }
            return this.RasAdapter;
        }
        /// <summary>
        /// A connection gives the Wifi slot its GUID and name, marks it as wireless, links it back
        /// through value.AdapterInfo, and always raises AdaptersChanged. A null connection clears
        /// the slot without the event.
        /// </summary>
        public DORLATO.DashBoard.Core.BusinessEntities.Adapter SetWifi(DORLATO.DashBoard.Core.BusinessEntities.WifiConnection value)
        {
            bool flag = value == null;
            if (!flag)
            {
                DORLATO.Dashboard.Core.TraceWriter.WriteFormattedLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, TraceSwitches.Routing, ResourceKeyResolver.GetString(-778097626), new object[]
                {
                    value.InterfaceName
                });
                this.WifiAdapter.Id = value.InterfaceGuid;
                this.WifiAdapter.FriendlyName = value.InterfaceName;
                this.WifiAdapter.Type = NetworkInterfaceType.Wireless80211;
                value.AdapterInfo = this.WifiAdapter;
                KeyValuePair<int, DORLATO.DashBoard.Core.BusinessEntities.Adapter> kvp;
                // If the first AllAdapters entry with the new Wifi GUID is a different Adapter
                // object than the slot, it is removed by its index key. An entry that is the slot
                // itself is kept.
                flag = (!this.AllAdapters.TryGetFirst(new Predicate<KeyValuePair<int, DORLATO.DashBoard.Core.BusinessEntities.Adapter>>(this.IsWifiAdapterEntry), out kvp) || object.ReferenceEquals(kvp.Value, this.WifiAdapter));
                if (!flag)
                {
                    this.AllAdapters.Remove(kvp.Key);
                }
                this.OnAdaptersChanged(System.EventArgs.Empty);
            }
            else
            {
                DORLATO.Dashboard.Core.TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, TraceSwitches.Routing, ResourceKeyResolver.GetString(-778096684));
                this.WifiAdapter.Clear();
            }
            return this.WifiAdapter;
        }
        /// <summary>
        /// Compares GUIDs against the Wifi slot's Id, which SetWifi assigns just before this
        /// predicate runs.
        /// </summary>
        private bool IsWifiAdapterEntry(System.Collections.Generic.KeyValuePair<int, DORLATO.DashBoard.Core.BusinessEntities.Adapter> kvp)
        {
            return kvp.Value.Id == this.WifiAdapter.Id;
        }
        /// <summary>
        /// A null name clears the NDIS slot with no event. Any non-null name, even an empty one,
        /// resets Id and Index to 0 and always raises AdaptersChanged. The name is traced before
        /// the null check.
        /// </summary>
        public DORLATO.DashBoard.Core.BusinessEntities.Adapter SetNdis(string name)
        {
            DORLATO.Dashboard.Core.TraceWriter.WriteFormattedLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, TraceSwitches.Routing, ResourceKeyResolver.GetString(-778097609), new object[]
            {
                name
            });
            bool flag = name != null;
            if (flag)
            {
                this.NdisAdapter.Id = Guid.Empty;
                this.NdisAdapter.FriendlyName = name;
                this.NdisAdapter.Index = 0;
                this.OnAdaptersChanged(System.EventArgs.Empty);
            }
            else
            {
                this.NdisAdapter.Clear();
            }
            return this.NdisAdapter;
        }
        /// <summary>
        /// Collects every route with destination 0, whatever adapter owns it. Each known interface
        /// is then updated with no metric and step 0, which leaves adapter.Metric unchanged. The
        /// active flag is set before the updates, so a failed update is not retried on the next
        /// call. RefreshAdapters runs last.
        /// </summary>
        public void MakeAllAutomatic()
        {
            bool flag = !this.CanChangeRoutes || this.IsAutomaticRoutingActive() || !DORLATO.Dashboard.Interop.Properties.GlobalSettings.Default.CanRearrangeRoutes;
            if (!flag)
            {
                this.SetAutomaticRoutingActive(true);
                System.Collections.Generic.List<ForwardRow> list = new System.Collections.Generic.List<ForwardRow>();
                foreach (ForwardRow route in ForwardTableReader.EnumerateRoutes())
                {
                    flag = (route.ForwardDest != 0);
                    if (!flag)
                    {
                        list.Add(route);
                    }
                }
                this.UpdateRouteInterfaces(list, false, default(int?), 0);
                DORLATO.Dashboard.Core.TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Info, TraceSwitches.Routing, ResourceKeyResolver.GetString(-778097664));
                this.RefreshAdapters();
            }
        }
        public bool IsBestRouteUseWifi(System.Net.IPAddress ip)
        {
            return this.IsRouteViaAdapter(ip, this.WifiAdapter);
        }
        /// <summary>
        /// RAS is checked first, then NDIS; either check gives false at once for an adapter with
        /// Index 0.
        /// </summary>
        public bool IsBestRouteUseMobile(System.Net.IPAddress ip)
        {
            return this.IsRouteViaAdapter(ip, this.RasAdapter) || this.IsRouteViaAdapter(ip, this.NdisAdapter);
        }
        public void SetWifiRoute(System.Net.IPAddress ip)
        {
            this.AddAdapterRoute(ip, this.WifiAdapter);
        }
        public void RemoveWifiRoute(System.Net.IPAddress ip)
        {
            this.RemoveAdapterRoute2(ip, this.WifiAdapter);
        }
        /// <summary>
        /// RAS is preferred while its Index is nonzero, otherwise NDIS; if NDIS also has Index 0,
        /// AddAdapterRoute does nothing.
        /// </summary>
        public void SetMobileRoute(System.Net.IPAddress ip)
        {
            bool flag = this.RasAdapter.Index != 0;
            if (flag)
            {
                this.AddAdapterRoute(ip, this.RasAdapter);
            }
            else
            {
                this.AddAdapterRoute(ip, this.NdisAdapter);
            }
        }
        /// <summary>
        /// Both mobile adapters are tried, because SetMobileRoute may have used either; each call
        /// does nothing for an adapter with Index 0.
        /// </summary>
        public void RemoveMobileRoute(System.Net.IPAddress ip)
        {
            this.RemoveAdapterRoute2(ip, this.RasAdapter);
            this.RemoveAdapterRoute2(ip, this.NdisAdapter);
        }
        public System.Collections.Generic.List<DORLATO.Dashboard.Core.BusinessEntities.RouteInfo> GetRoutes()
        {
            return RouteOperations.GetRouteList();
        }
        /// <summary>
        /// Does nothing when changes are disabled, the adapter is null, or its Index is 0;
        /// RemoveAdapterRoute2 uses the same guards.
        /// </summary>
        public void AddAdapterRoute(System.Net.IPAddress ip, DORLATO.DashBoard.Core.BusinessEntities.Adapter adapter)
        {
            bool flag = !this.CanChangeRoutes || adapter == null || adapter.Index == 0;
            if (!flag)
            {
                this.GetAdminRoutingHelper().SetAdapterRoute(ip, adapter);
            }
        }
        public void RemoveAdapterRoute2(System.Net.IPAddress ip, DORLATO.DashBoard.Core.BusinessEntities.Adapter adapter)
        {
            bool flag = !this.CanChangeRoutes || adapter == null || adapter.Index == 0;
            if (!flag)
            {
                this.GetAdminRoutingHelper().RemoveAdapterRoute(ip, adapter);
            }
        }
        /// <summary>
        /// True only when a best route for ip exists and leaves through this adapter's interface. A
        /// null adapter or Index 0 gives false without a native call.
        /// </summary>
        public bool IsRouteViaAdapter(System.Net.IPAddress ip, DORLATO.DashBoard.Core.BusinessEntities.Adapter adapter)
        {
            bool flag = adapter == null || adapter.Index == 0;
            bool result;
            if (!flag)
            {
                int index;
                bool found = this.TryGetBestRouteIndex(ip, out index);
                result = found && index == adapter.Index;
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Returns null when no best route is found or its interface index is not a key in
        /// AllAdapters.
        /// </summary>
        public DORLATO.DashBoard.Core.BusinessEntities.Adapter GetRouteAdapter(System.Net.IPAddress ip)
        {
            int key;
            DORLATO.DashBoard.Core.BusinessEntities.Adapter found;
            DORLATO.DashBoard.Core.BusinessEntities.Adapter result;
            if (this.TryGetBestRouteIndex(ip, out key) && this.AllAdapters.TryGetValue(key, out found))
            {
                result = found;
            }
            else
            {
                result = null;
            }
            return result;
        }
        /// <summary>
        /// Queries GetBestRoute with source address 0. index is copied from the row even when the
        /// call fails, so callers must check the result, which is true only for a return of 0. ip
        /// must be IPv4.
        /// </summary>
        private bool TryGetBestRouteIndex(System.Net.IPAddress ip, out int index)
        {
            ForwardRow row;
            int num = NativeIpHelper.GetBestRoute(RoutingService.ToInt32Address(ip), 0, out row);
            index = row.ForwardIfIndex;
            return num == 0;
        }
        internal static int ToInt32Address(System.Net.IPAddress ip)
        {
            return (int)ip.Address;
        }
        /// <summary>
        /// Reverses ToInt32Address; the uint cast keeps negative ints positive, so -1 becomes
        /// 4294967295 and yields 255.255.255.255.
        /// </summary>
        internal static System.Net.IPAddress FromInt32Address(int i)
        {
            return new System.Net.IPAddress((long)(uint)i);
        }
        /// <summary>
        /// Sorts in ascending order: metrics 20 and 5 give 15, so the metric-5 route comes first.
        /// List.Sort is not stable, so routes with equal metrics may come out in either order.
        /// </summary>
        private static int CompareMetrics(ForwardRow s1, ForwardRow s2)
        {
            return s1.ForwardMetric1 - s2.ForwardMetric1;
        }
    }
}
