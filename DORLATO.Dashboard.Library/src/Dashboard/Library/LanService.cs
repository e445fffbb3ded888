/*
 * Keeps a list of the machine's wired adapters and picks the one that counts as the current LAN
 * connection. On each refresh, DoWork copies the adapters from the adapters helper and
 * SelectLanAdapters keeps the Ethernet ones that are not the Wi-Fi, RAS or NDIS adapter. Update
 * then syncs the LanInfo list, ranks the entries and hands the winner to SetCurrentConnection. An
 * address change on the helper requests a refresh, so nothing is found until the helper is set.
 * Connected, Disconnected and ConnectionStateChanged fire only when the state flips, not on every
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.DashBoard.Core.EventArguments;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using AdapterState = DORLATO.DashBoard.Core.BusinessEntities.AdapterState;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Follows the wired network adapters: the Ethernet adapters of the machine that are not
    /// the adapter of the Wi-Fi, of a dial-up or of a dongle. The current LAN connection is the
    /// one that reaches the internet, or else the first with an address.
    /// </summary>
    internal sealed class LanService : RefreshService, ILanService
    {
        /// <summary>
        /// One LanInfo per wired adapter last seen. Entries are reused across refreshes, so data
        /// stored on them, such as CurrentStats, lasts as long as the adapter stays in the list.
        /// </summary>
        private readonly IThreadSafeList<LanInfo> _lanAdapters;
        private IAdaptersHelper _adaptersHelper;
        private IRoutingHelper _routingHelper;
        /// <summary>
        /// Null whenever the top-ranked wired adapter is not Connected. GetStats copies it into a
        /// local, so the null check and the use read the same value.
        /// </summary>
        private LanInfo _currentConnection;
        /// <summary>
        /// Last state reported through the events, compared in SetCurrentConnection so that events
        /// fire only on a transition. It starts as Disconnected, so the first refresh that finds a
        /// connection raises Connected.
        /// </summary>
        private ConnectionState _state;

        public LanService()
        {
            _lanAdapters = Factory.Instance.Lists.CreateThreadSafeList<LanInfo>(true);
            _state = ConnectionState.Disconnected;
            ExecuteAtStart = true;
        }

        public event EventHandler Connected;

        public event EventHandler Disconnected;

        public event EventHandler<ElementEventArgs<ConnectionState>> ConnectionStateChanged;

        public override string FriendlyName
        {
            get { return "LanService"; }
        }

        public LanInfo CurrentConnection
        {
            get { return _currentConnection; }
        }

        public IThreadSafeList<LanInfo> LanAdapters
        {
            get { return _lanAdapters; }
        }

        public IAdaptersHelper GetAdaptersHelper()
        {
            return _adaptersHelper;
        }

        /// <summary>
        /// Unsubscribes from the old helper before replacing it, so swapping or clearing the helper
        /// never leaves a stale AddressChanged handler or a double subscription.
        /// </summary>
        public void SetAdaptersHelper(IAdaptersHelper value)
        {
            if (_adaptersHelper != null)
            {
                _adaptersHelper.AddressChanged -= OnAddressChanged;
            }
            _adaptersHelper = value;
            if (_adaptersHelper != null)
            {
                _adaptersHelper.AddressChanged += OnAddressChanged;
            }
        }

        public void SetRoutingHelper(IRoutingHelper value)
        {
            _routingHelper = value;
        }

        public void Initialize()
        {
        }

        private void OnAddressChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Returns without changes until an adapters helper is set, so the list and the current
        /// connection stay as they were.
        /// </summary>
        protected override void DoWork()
        {
            if (_adaptersHelper == null)
            {
                return;
            }

            // Only the adapters are needed; the integer keys of AllAdapters are dropped.
            var adapters = new List<Adapter>();
            foreach (KeyValuePair<int, Adapter> entry in _adaptersHelper.AllAdapters.Items)
            {
                adapters.Add(entry.Value);
            }
            // Example: with Ethernet adapters A and B, where B is also the NdisAdapter, only A
            // reaches Update.
            Update(SelectLanAdapters(adapters, _adaptersHelper.WifiAdapter, _adaptersHelper.RasAdapter, _adaptersHelper.NdisAdapter));
        }

        /// <summary>
        /// The wired adapters among the given ones: Ethernet adapters other than the adapters of
        /// the Wi-Fi, the dial-up and the dongle.
        /// </summary>
        internal static IList<Adapter> SelectLanAdapters(IEnumerable<Adapter> adapters, params Adapter[] excluded)
        {
            var lanAdapters = new List<Adapter>();
            foreach (Adapter adapter in adapters)
            {
                // Exclusion uses Array.IndexOf, which compares with Equals. A null entry among the
                // excluded adapters, such as an absent Wi-Fi adapter, matches nothing, because
                // null adapters never get this far.
                if (adapter == null || !IsWired(adapter.Type) || Array.IndexOf(excluded, adapter) >= 0)
                {
                    continue;
                }
                lanAdapters.Add(adapter);
            }
            return lanAdapters;
        }

        /// <summary>
        /// Only the five Ethernet kinds count as wired. Wireless80211, PPP, loopback, tunnel and
        /// every other type are left out.
        /// </summary>
        private static bool IsWired(NetworkInterfaceType type)
        {
            switch (type)
            {
                case NetworkInterfaceType.Ethernet:
                case NetworkInterfaceType.Ethernet3Megabit:
                case NetworkInterfaceType.FastEthernetFx:
                case NetworkInterfaceType.FastEthernetT:
                case NetworkInterfaceType.GigabitEthernet:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Brings the list of LAN adapters in line with the wired adapters found, chooses the
        /// current connection and tells when the LAN state changed.
        /// </summary>
        internal void Update(IList<Adapter> adapters)
        {
            // Iterates over a copy because entries are removed from the list inside the loop.
            foreach (LanInfo info in new List<LanInfo>(_lanAdapters.Items))
            {
                // Contains uses the adapter's Equals, so an adapter that compares equal to one in
                // the new scan keeps its LanInfo.
                if (!adapters.Contains(info.AdapterInfo))
                {
                    _lanAdapters.Remove(info);
                }
            }

            LanInfo best = null;
            foreach (Adapter adapter in adapters)
            {
                LanInfo info = Find(adapter);
                if (info == null)
                {
                    info = new LanInfo { AdapterInfo = adapter };
                    _lanAdapters.Add(info);
                }
                // Assigned again for a found entry too, so the LanInfo always holds the latest
                // Adapter object and its fresh state.
                info.AdapterInfo = adapter;
                info.ConnectionState = adapter.GetConnectionState();
                // Ranking goes by AdapterState, not ConnectionState, and a tie keeps the earlier
                // adapter. Example: [A Local, B Internet, C Internet] gives B.
                if (IsBetter(info, best))
                {
                    best = info;
                }
            }

            // Only the top-ranked adapter is checked. If it is not Connected, there is no current
            // connection even when a lower-ranked adapter is Connected.
            if (best != null && best.ConnectionState != ConnectionState.Connected)
            {
                best = null;
            }
            SetCurrentConnection(best);
        }

        private static bool IsBetter(LanInfo candidate, LanInfo best)
        {
            if (best == null)
            {
                return true;
            }
            return Rank(candidate.AdapterInfo.State) > Rank(best.AdapterInfo.State);
        }

        /// <summary>
        /// Internet ranks 2, Local ranks 1 and every other state ranks 0.
        /// </summary>
        private static int Rank(AdapterState state)
        {
            switch (state)
            {
                case AdapterState.Internet:
                    return 2;
                case AdapterState.Local:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Matches by Equals, the same rule Update uses for removal, so a found entry is never one
        /// that was just removed.
        /// </summary>
        private LanInfo Find(Adapter adapter)
        {
            foreach (LanInfo info in _lanAdapters.Items)
            {
                if (Equals(info.AdapterInfo, adapter))
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// This method only ever clears IsHighlighted on the outgoing connection; it never sets it.
        /// </summary>
        private void SetCurrentConnection(LanInfo connection)
        {
            if (_currentConnection != null && !ReferenceEquals(_currentConnection, connection))
            {
                _currentConnection.IsHighlighted = false;
            }
            _currentConnection = connection;
            // Raised on every refresh, even when the same LanInfo stays current.
            OnPropertyChanged("CurrentConnection");

            ConnectionState state = connection == null ? ConnectionState.Disconnected : ConnectionState.Connected;
            // The state is binary here. Any non-null connection counts as Connected, since Update
            // passes only Connected entries.
            if (state == _state)
            {
                return;
            }
            _state = state;

            var stateHandler = ConnectionStateChanged;
            if (stateHandler != null)
            {
                stateHandler(this, new ElementEventArgs<ConnectionState>(state));
            }
            // ConnectionStateChanged is raised first, then exactly one of Connected or
            // Disconnected.
            var handler = state == ConnectionState.Connected ? Connected : Disconnected;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public bool IsConnected()
        {
            return _state == ConnectionState.Connected;
        }

        /// <summary>
        /// Returns ConnectionStats.Empty when there is no connection or no routing helper.
        /// Otherwise the stats are also stored on the LanInfo, so anything reading it sees the same
        /// values.
        /// </summary>
        public ConnectionStats GetStats()
        {
            LanInfo connection = _currentConnection;
            if (connection == null || _routingHelper == null)
            {
                return ConnectionStats.Empty;
            }
            ConnectionStats stats = _routingHelper.GetStats(connection.AdapterInfo);
            connection.CurrentStats = stats;
            return stats;
        }
    }
}
