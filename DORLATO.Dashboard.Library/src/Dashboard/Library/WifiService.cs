/*
 * Keeps three thread-safe lists (saved profiles, visible networks, connections) in step with the
 * WLAN helper. Every helper notification calls Refresh; DoInternalWork rebuilds the lists, types
 * each item through the Wi-Fi configuration service, attaches adapters and picks the main
 * connection, then raises change events. The configuration service, adapter, routing and stats
 * helpers are injected through setters after construction. Each one may be absent, and its step is
 * then skipped. Connect only asks the helper to connect. ConnectSync and WaitForConnectivity poll
 * at a fixed interval until the connection exists and its adapter has an address.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.EventArguments;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using AdapterState = DORLATO.DashBoard.Core.BusinessEntities.AdapterState;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;
using Factory = DORLATO.DashBoard.Core.Factory;
using WifiConnection = DORLATO.DashBoard.Core.BusinessEntities.WifiConnection;
using WifiInfo = DORLATO.DashBoard.Core.BusinessEntities.WifiInfo;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// The Wi-Fi networks seen through the WLAN helper: the saved profiles, the visible networks
    /// (kept sorted by priority) and the connections, each typed by the operator's Wi-Fi
    /// configuration. The main connection is the connection that has an address, or else the
    /// first one.
    /// </summary>
    internal sealed class WifiService : BaseService, IWifiService
    {
        /// <summary>
        /// Poll period for ConnectSync and WaitForConnectivity. With a 20 s connection timeout,
        /// this gives about forty checks at most.
        /// </summary>
        private static readonly TimeSpan ConnectivityCheckInterval = TimeSpan.FromMilliseconds(500);

        private readonly IThreadSafeList<WifiConnection> _connectedNetworks;
        private readonly IThreadSafeList<WifiInfo> _availableNetworks;
        private readonly IThreadSafeList<WifiProfile> _profiles;
        private readonly IWifiHelper _wifiHelper;
        private IOperatorConfigurationService _operatorService;
        private IWifiConfigurationService _wifiConfigurationService;
        private IAdaptersHelper _adaptersHelper;
        private IRoutingHelper _routingHelper;
        private IAdapterStatsHelper _adapterStatsHelper;
        private IOrganizationsIdsHelper _organizationsIdsHelper;
        /// <summary>
        /// Replaced only through SetMainConnection, which decides from the previous value which
        /// events to raise.
        /// </summary>
        private WifiConnection _mainConnection;

        public WifiService()
        {
            _connectedNetworks = Factory.Instance.Lists.CreateThreadSafeList<WifiConnection>(true);
            _availableNetworks = Factory.Instance.Lists.CreateThreadSafeList<WifiInfo>(true);
            _profiles = Factory.Instance.Lists.CreateThreadSafeList<WifiProfile>(true);
            _wifiHelper = Factory.Instance.Helpers.CreateWifiHelper();
            // All four helper events lead to the same full refresh; the handler does not look at
            // which event was raised.
            _wifiHelper.Notification += OnWifiNotification;
            _wifiHelper.WifiStateChanged += OnWifiNotification;
            _wifiHelper.ConnectionNotification += OnWifiNotification;
            _wifiHelper.DisconnectionNotification += OnWifiNotification;
        }

        #region Events

        public event EventHandler<CancelElementEventArgs<WifiProfile>> CanConnect;
        public event EventHandler<ElementEventArgs<WifiProfile>> Connecting;
        public event EventHandler<ConnectionEventArgs<WifiProfile>> Connected;
        public event EventHandler<ElementEventArgs<WifiProfile>> Disconnecting;
        public event EventHandler<ConnectionEventArgs<WifiProfile>> Disconnected;
        public event EventHandler<ElementEventArgs<WifiProfile>> ConnectionForbidden;
        public event EventHandler<CancelElementEventArgs<WifiProfile>> ProfileNeeded;
        public event EventHandler<ElementEventArgs<ConnectionState>> ConnectionStateChanged;
        public event EventHandler Refreshed;
        public event EventHandler WifiConfigurationRefreshed;
        public event EventHandler MainConnectionProfileTypeChanged;
        public event EventHandler<ElementEventArgs<IList<WifiInfo>>> NewNetworksAvailable;
        public event EventHandler<ElementEventArgs<IList<WifiInfo>>> DeadNetworks;

        #endregion

        #region Properties

        public override string FriendlyName
        {
            get { return "WifiService"; }
        }

        public IOperatorConfigurationService OperatorService
        {
            get { return _operatorService; }
        }

        public string WindowsServiceName
        {
            get { return _wifiHelper.ServiceName; }
        }

        public IWifiHelper WifiHelper
        {
            get { return _wifiHelper; }
        }

        public IOrganizationsIdsHelper OrganizationsIdsHelper
        {
            get
            {
                // Created on first read and then reused.
                if (_organizationsIdsHelper == null)
                {
                    _organizationsIdsHelper = Factory.Instance.Helpers.CreateOrganizationsIdsHelper();
                }
                return _organizationsIdsHelper;
            }
        }

        public WifiConnection MainConnection
        {
            get { return _mainConnection; }
        }

        public IThreadSafeList<WifiConnection> ConnectedNetworks
        {
            get { return _connectedNetworks; }
        }

        public IThreadSafeList<WifiInfo> AvailableNetworks
        {
            get { return _availableNetworks; }
        }

        public IThreadSafeList<WifiProfile> Profiles
        {
            get { return _profiles; }
        }

        /// <summary>
        /// The setters only store the value. Each collaborator may stay null, and the code that
        /// uses it checks for null.
        /// </summary>
        public void SetOperatorConfigurationService(IOperatorConfigurationService value)
        {
            _operatorService = value;
        }

        public void SetWifiConfigurationService(IWifiConfigurationService value)
        {
            _wifiConfigurationService = value;
        }

        public void SetAdaptersHelper(IAdaptersHelper value)
        {
            _adaptersHelper = value;
        }

        public void SetRoutingHelper(IRoutingHelper value)
        {
            _routingHelper = value;
        }

        public void SetAdapterStatsHelper(IAdapterStatsHelper value)
        {
            _adapterStatsHelper = value;
        }

        #endregion

        /// <summary>
        /// Nothing to do here: the lists and helper events are set up in the constructor, and the
        /// collaborators through the setters.
        /// </summary>
        public void Initialize()
        {
        }

        private void OnWifiNotification(object sender, EventArgs e)
        {
            Refresh();
        }

        #region Lists

        /// <summary>
        /// Reads the lists again from the WLAN helper. With the WLAN service not running every list
        /// is empty.
        /// </summary>
        protected override void DoInternalWork()
        {
            WifiLists lists = _wifiHelper.IsServiceReady ? _wifiHelper.GetNewValues() : new WifiLists();

            // Items are typed and bound before they enter the shared lists, so readers of the
            // lists never see an untyped entry.
            foreach (WifiProfile profile in lists.Profiles)
            {
                UpdateProfileType(profile);
            }
            // Networks and connections are profiles too: they get their operator type and
            // connection info (hotspot login) the same way.
            foreach (WifiInfo network in lists.Networks)
            {
                UpdateProfileType(network);
            }
            foreach (WifiConnection connection in lists.Connections)
            {
                UpdateProfileType(connection);
                // The adapter is attached before SelectMainConnection runs, because that choice
                // reads each connection's AdapterState.
                BindAdapter(connection);
            }

            Replace(_profiles, lists.Profiles);

            // Both differences are taken against the old list before Replace overwrites it, using
            // WifiInfo equality. Old {A, B} and new {B, C} give new [C] and dead [A].
            var newNetworks = Except(lists.Networks, _availableNetworks.Items);
            var deadNetworks = Except(_availableNetworks.Items, lists.Networks);
            Replace(_availableNetworks, lists.Networks);
            // Sorting happens after the whole list is replaced, so the order follows WifiInfo's
            // own comparison.
            _availableNetworks.Sort();

            Replace(_connectedNetworks, lists.Connections);
            SetMainConnection(SelectMainConnection(lists.Connections));

            // The events come only after every list and the main connection are updated, so
            // handlers see the new state. Refreshed is raised on every pass, even when nothing
            // changed.
            if (newNetworks.Count > 0)
            {
                RaiseNetworks(NewNetworksAvailable, newNetworks);
            }
            if (deadNetworks.Count > 0)
            {
                RaiseNetworks(DeadNetworks, deadNetworks);
            }
            Raise(Refreshed);
        }

        private void UpdateProfileType(WifiProfile profile)
        {
            if (_wifiConfigurationService != null)
            {
                _wifiConfigurationService.UpdateProfile(profile);
            }
        }

        private void BindAdapter(WifiConnection connection)
        {
            // The routing helper's adapter comes first, and the adapters helper's Wi-Fi adapter is
            // the fallback. With neither helper, AdapterInfo becomes null, and GetStats then
            // returns empty stats.
            Adapter adapter = null;
            if (_routingHelper != null)
            {
                adapter = _routingHelper.SetWifi(connection);
            }
            if (adapter == null && _adaptersHelper != null)
            {
                adapter = _adaptersHelper.WifiAdapter;
            }
            connection.AdapterInfo = adapter;
        }

        /// <summary>
        /// The connection with an address; without one, the first connection.
        /// </summary>
        internal static WifiConnection SelectMainConnection(IList<WifiConnection> connections)
        {
            // For [A with InvalidIp, B with an address], B is chosen. For [A, B] both with
            // InvalidIp, A is chosen. An empty list gives null.
            foreach (WifiConnection connection in connections)
            {
                if (connection.AdapterState != AdapterState.InvalidIp)
                {
                    return connection;
                }
            }
            return connections.Count > 0 ? connections[0] : null;
        }

        private void SetMainConnection(WifiConnection connection)
        {
            // There are two paths. The same connection read again (including null twice) is a
            // quiet update. A different one raises the full set of connection events.
            WifiConnection previous = _mainConnection;
            if (Equals(previous, connection))
            {
                // The same connection read again keeps its hotspot login.
                if (previous != null)
                {
                    // connection cannot be null here: object.Equals returns false when only one
                    // side is null.
                    connection.AuthenticationState = previous.AuthenticationState;
                    connection.AuthMode = previous.AuthMode;
                }
                _mainConnection = connection;
                // On the quiet path, the type-change event is raised only when the profile type
                // really differs.
                if (previous != null && connection != null && previous.ProfileType != connection.ProfileType)
                {
                    Raise(MainConnectionProfileTypeChanged);
                }
                return;
            }

            // The field is set before any event, so handlers that read MainConnection already get
            // the new one.
            _mainConnection = connection;
            OnPropertyChanged("MainConnection");
            if (previous != null)
            {
                // Handlers receive the saved profile with the same SSID when there is one, instead
                // of the connection object.
                RaiseConnection(Disconnected, ToProfile(previous));
            }
            if (connection != null)
            {
                RaiseConnection(Connected, ToProfile(connection));
            }
            // On a change of connection, this is raised even when both connections have the same
            // profile type.
            Raise(MainConnectionProfileTypeChanged);

            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                // With no connection left, the state reported is Unconnected.
                handler(this, new ElementEventArgs<ConnectionState>(connection == null ? ConnectionState.Unconnected : ConnectionState.Connected));
            }
        }

        private static IList<WifiInfo> Except(IEnumerable<WifiInfo> networks, IEnumerable<WifiInfo> others)
        {
            // The other sequence is copied once, so a live list's Items is enumerated only once.
            // The check costs one linear search per network.
            var known = new List<WifiInfo>(others);
            var result = new List<WifiInfo>();
            foreach (WifiInfo network in networks)
            {
                if (!known.Contains(network))
                {
                    result.Add(network);
                }
            }
            return result;
        }

        private static void Replace<T>(IThreadSafeList<T> list, IEnumerable<T> items)
        {
            // Clearing and refilling run under one write lock, so a reader that takes the lock
            // never sees a half-filled list.
            list.ExecuteLocked(DORLATO.Dashboard.Core.BusinessEntities.Collections.LockType.Write, delegate
            {
                list.Clear();
                foreach (T item in items)
                {
                    list.Add(item);
                }
            });
        }

        public void ScanNetworks()
        {
            _wifiHelper.ScanNetworks();
            Refresh();
        }

        /// <summary>
        /// Types every saved profile again, after the operator's Wi-Fi configuration changed.
        /// </summary>
        public void RefreshWifiConfiguration()
        {
            // Iterates over a copy, so a refresh that replaces the list meanwhile does not break
            // the loop. Only the saved profiles are typed again here; networks and connections get
            // their types at the next DoInternalWork.
            foreach (WifiProfile profile in new List<WifiProfile>(_profiles.Items))
            {
                UpdateProfileType(profile);
            }
            _availableNetworks.Sort();
            Raise(WifiConfigurationRefreshed);
        }

        #endregion

        #region Connection

        /// <summary>
        /// Asks the WLAN helper to connect to a network. A network without a saved profile needs
        /// one first: ProfileNeeded lets the user create it, and the connection is cancelled when
        /// none is made. The result tells whether the request was accepted, not that the
        /// connection is up.
        /// </summary>
        public ActionStatus Connect(WifiProfile profile)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }
            // When the WLAN service is not ready, NotStarted is returned before any event is
            // raised.
            if (!_wifiHelper.IsServiceReady)
            {
                return ActionStatus.NotStarted;
            }

            var canConnect = new CancelElementEventArgs<WifiProfile>(profile);
            var canConnectHandler = CanConnect;
            if (canConnectHandler != null)
            {
                canConnectHandler(this, canConnect);
                if (canConnect.Cancel)
                {
                    return ActionStatus.Cancelled;
                }
            }

            // HasProfile checks the saved list as it was at the last refresh, matching on the
            // exact SSID.
            if (!HasProfile(profile))
            {
                var profileNeeded = new CancelElementEventArgs<WifiProfile>(profile);
                var profileHandler = ProfileNeeded;
                if (profileHandler != null)
                {
                    profileHandler(this, profileNeeded);
                }
                // With no subscriber to ProfileNeeded, nothing can make the missing profile, so
                // this counts as a cancel.
                if (profileNeeded.Cancel || profileHandler == null)
                {
                    return ActionStatus.Cancelled;
                }
            }

            // Connecting is raised only after the veto and profile checks have passed, just before
            // the helper is asked.
            var connecting = Connecting;
            if (connecting != null)
            {
                connecting(this, new ElementEventArgs<WifiProfile>(profile));
            }

            if (!_wifiHelper.Connect(profile))
            {
                var forbidden = ConnectionForbidden;
                if (forbidden != null)
                {
                    forbidden(this, new ElementEventArgs<WifiProfile>(profile));
                }
                // A request the helper refuses raises ConnectionForbidden and returns Denied. It
                // is not treated as a timeout.
                return ActionStatus.Denied;
            }
            return ActionStatus.Success;
        }

        /// <summary>
        /// Connects and waits, up to the Wi-Fi connection timeout, for the connection to the
        /// network to get an address.
        /// </summary>
        public ActionStatus ConnectSync(WifiProfile profile)
        {
            ActionStatus status = Connect(profile);
            if (status != ActionStatus.Success)
            {
                return status;
            }

            // One timeout covers both phases: the wait for the connection to show up, and then the
            // wait for its address. If the connection appears after 3 s of a 20 s timeout,
            // WaitForConnectivity gets the remaining 17 s.
            Stopwatch stopwatch = Stopwatch.StartNew();
            TimeSpan timeout = Wifi.Default.ConnectionTimeout;
            while (stopwatch.Elapsed < timeout)
            {
                // Refreshes before each lookup, so FindConnection searches the current connection
                // list by SSID.
                RefreshImmediatly(false);
                WifiConnection connection = FindConnection(profile);
                if (connection != null)
                {
                    // A connection that appears but gets no address in the time left also ends as
                    // Timeout.
                    return WaitForConnectivity(connection, timeout - stopwatch.Elapsed) ? ActionStatus.Success : ActionStatus.Timeout;
                }
                Thread.Sleep(ConnectivityCheckInterval);
            }
            return ActionStatus.Timeout;
        }

        public void Disconnect(WifiProfile profile)
        {
            // A null profile returns silently, and no events are raised.
            if (profile == null)
            {
                return;
            }

            var disconnecting = Disconnecting;
            if (disconnecting != null)
            {
                disconnecting(this, new ElementEventArgs<WifiProfile>(profile));
            }
            // Only the profile's interface GUID is handed to the helper.
            _wifiHelper.Disconnect(profile.InterfaceGuid);
            Refresh();
        }

        /// <summary>
        /// Waits until the connection's adapter has an address; false when the time is over
        /// first.
        /// </summary>
        public bool WaitForConnectivity(WifiConnection connection, TimeSpan waitTime)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (true)
            {
                // The adapter is bound again on every round, so that the adapter state can be
                // checked again. The state is tested before the time, so a wait time of zero or
                // less still gets one check.
                BindAdapter(connection);
                if (connection.AdapterState != AdapterState.InvalidIp)
                {
                    return true;
                }
                if (stopwatch.Elapsed >= waitTime)
                {
                    return false;
                }
                Thread.Sleep(ConnectivityCheckInterval);
            }
        }

        private bool HasProfile(WifiProfile profile)
        {
            foreach (WifiProfile saved in _profiles.Items)
            {
                // SSIDs are compared ordinally, so the match is case-sensitive.
                if (string.Equals(saved.Ssid, profile.Ssid, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The saved profile of a network (same SSID), or a profile describing it when none is
        /// saved.
        /// </summary>
        private WifiProfile ToProfile(WifiInfo network)
        {
            foreach (WifiProfile saved in _profiles.Items)
            {
                if (string.Equals(saved.Ssid, network.Ssid, StringComparison.Ordinal))
                {
                    return saved;
                }
            }
            return new WifiProfile { Ssid = network.Ssid, ProfileName = network.ProfileName, InterfaceGuid = network.InterfaceGuid, IsSecurityEnabled = network.IsSecurityEnabled };
        }

        private WifiConnection FindConnection(WifiProfile profile)
        {
            // Returns the first current connection whose SSID is exactly that of the profile.
            foreach (WifiConnection connection in _connectedNetworks.Items)
            {
                if (string.Equals(connection.Ssid, profile.Ssid, StringComparison.Ordinal))
                {
                    return connection;
                }
            }
            return null;
        }

        public bool CreateProfile(WifiProfile wifiProfile, string profileKey)
        {
            bool created = _wifiHelper.CreateProfile(wifiProfile, profileKey, null);
            if (created)
            {
                // The lists are refreshed only when the helper reports success; the same holds for
                // DeleteProfile.
                Refresh();
            }
            return created;
        }

        public bool DeleteProfile(WifiProfile wifiProfile)
        {
            bool deleted = _wifiHelper.DeleteProfile(wifiProfile);
            if (deleted)
            {
                Refresh();
            }
            return deleted;
        }

        public ConnectionStats GetStats()
        {
            // The main connection is read once into a local, so a refresh that swaps
            // _mainConnection cannot change it between the checks and the read of the stats.
            WifiConnection connection = _mainConnection;
            if (connection == null || connection.AdapterInfo == null || _adapterStatsHelper == null)
            {
                return ConnectionStats.Empty;
            }
            // The stats helper is pointed at this adapter before GetStats. The result is also
            // stored on the connection.
            _adapterStatsHelper.Adapter = connection.AdapterInfo;
            ConnectionStats stats = _adapterStatsHelper.GetStats();
            connection.CurrentStats = stats;
            return stats;
        }

        #endregion

        /// <summary>
        /// Callers pass the event's current value, so the invocation list is fixed at the moment
        /// the call is made.
        /// </summary>
        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void RaiseNetworks(EventHandler<ElementEventArgs<IList<WifiInfo>>> handler, IList<WifiInfo> networks)
        {
            if (handler != null)
            {
                handler(this, new ElementEventArgs<IList<WifiInfo>>(networks));
            }
        }

        private void RaiseConnection(EventHandler<ConnectionEventArgs<WifiProfile>> handler, WifiProfile profile)
        {
            if (handler != null)
            {
                handler(this, new ConnectionEventArgs<WifiProfile>(profile, true));
            }
        }
    }
}
