/*
 * Decides which connection currently carries the traffic and keeps exactly one INetworkInformation
 * highlighted for it. Initialize subscribes to events of the Wi-Fi, authenticator, dongle and LAN
 * services and of the adapters helper, and each event only requests a refresh. DoWork then reads
 * what is up and lets Resolve pick the type. SetMainConnection moves the highlight, raises
 * property notifications, refreshes the statistics service and raises MainConnectionChanged. The
 * setters must run before Initialize, since it subscribes only to services already set. Any
 * service left unset is treated as down.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.DashBoard.Core.EventArguments;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using AdapterState = DORLATO.DashBoard.Core.BusinessEntities.AdapterState;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;
using LinkState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using MainConnectionType = DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType;
using WifiConnection = DORLATO.DashBoard.Core.BusinessEntities.WifiConnection;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Tells which connection carries the traffic, the way Windows orders its routes: a wired
    /// LAN first, then the Wi-Fi, then the mobile connection. A Wi-Fi network that is the
    /// dongle's own router (mobile over Wi-Fi) is reported as ONFI. The connection chosen is
    /// highlighted for the UI.
    /// </summary>
    internal sealed class MainConnectionService : RefreshService, IMainConnectionService
    {
        private IWifiService _wifiService;
        private IWifiAuthenticatorService _wifiAuthenticatorService;
        private IDongleService _dongleService;
        private IAdaptersHelper _adaptersHelper;
        private ILanService _lanService;
        private IConnectionStatsService _connectionStatsService;
        /// <summary>
        /// The object whose IsHighlighted is true. It is replaced only through SetMainConnection,
        /// which clears the flag on the previous object.
        /// </summary>
        private INetworkInformation _highlightedConnection;
        private MainConnectionType _mainConnectionType;

        public MainConnectionService()
        {
            ExecuteAtStart = true;
        }

        public event EventHandler MainConnectionChanged;

        public override string FriendlyName
        {
            get { return "MainConnectionService"; }
        }

        public INetworkInformation HighlightedConnection
        {
            get { return _highlightedConnection; }
        }

        public MainConnectionType MainConnectionType
        {
            get { return _mainConnectionType; }
        }

        #region Dependencies

        public void SetWifiService(IWifiService value)
        {
            _wifiService = value;
        }

        public void SetWifiAuthenticatorService(IWifiAuthenticatorService value)
        {
            _wifiAuthenticatorService = value;
        }

        public void SetDongleService(IDongleService value)
        {
            _dongleService = value;
        }

        public void SetAdaptersHelper(IAdaptersHelper value)
        {
            _adaptersHelper = value;
        }

        public void SetLanService(ILanService value)
        {
            _lanService = value;
        }

        public void SetConnectionStatsService(IConnectionStatsService value)
        {
            _connectionStatsService = value;
        }

        #endregion

        /// <summary>
        /// Every change of a connection asks for the main connection to be worked out again.
        /// </summary>
        public void Initialize()
        {
            // Handlers are added without being removed first, so a second call to Initialize would
            // subscribe each of them again.
            if (_wifiService != null)
            {
                _wifiService.Refreshed += OnConnectionChanged;
                _wifiService.ConnectionStateChanged += OnWifiStateChanged;
            }
            if (_wifiAuthenticatorService != null)
            {
                _wifiAuthenticatorService.AuthenticationEnd += OnConnectionChanged;
            }
            if (_dongleService != null)
            {
                _dongleService.ConnectionStateChanged += OnDongleStateChanged;
                _dongleService.CurrentDongleChanged += OnDongleChanged;
            }
            if (_lanService != null)
            {
                _lanService.Connected += OnConnectionChanged;
                _lanService.Disconnected += OnConnectionChanged;
            }
            if (_adaptersHelper != null)
            {
                _adaptersHelper.AddressChanged += OnConnectionChanged;
            }
        }

        private void OnConnectionChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// All handlers ignore their arguments; DoWork reads the state again from the services.
        /// </summary>
        private void OnWifiStateChanged(object sender, ElementEventArgs<ConnectionState> e)
        {
            Refresh();
        }

        private void OnDongleStateChanged(object sender, ElementEventArgs<ConnectionState> e)
        {
            Refresh();
        }

        private void OnDongleChanged(object sender, ElementEventArgs<CompositeDevice> e)
        {
            Refresh();
        }

        protected override void DoWork()
        {
            // The LAN counts only when the LAN service reports Connected. LanService sets that
            // state together with a non-null CurrentConnection.
            LanInfo lan = _lanService != null && _lanService.IsConnected() ? _lanService.CurrentConnection : null;
            WifiConnection wifi = _wifiService == null ? null : _wifiService.MainConnection;
            // A Wi-Fi connection counts as up unless its adapter state is InvalidIp. Any other
            // AdapterState is enough, including one without internet.
            bool wifiUp = wifi != null && wifi.AdapterState != AdapterState.InvalidIp;
            CompositeDevice dongle = _dongleService == null ? null : _dongleService.CurrentDongle;
            // mobileUp implies that dongle is non-null, which the Mobile case below relies on.
            bool mobileUp = dongle != null && _dongleService.GetConnectionState() == ConnectionState.Connected;
            // Every link of the chain is null-checked; a missing part means the dongle is not
            // reached over Wi-Fi.
            bool mobileOverWifi = _dongleService != null && _dongleService.SimService != null
                && _dongleService.SimService.SimHelper != null && _dongleService.SimService.SimHelper.IsOverWifiAccess;

            // Example: LAN down, valid Wi-Fi, SIM helper over Wi-Fi access and dongle connected
            // gives ONFI. The same with the LAN up gives Lan.
            MainConnectionType type = Resolve(lan != null, wifiUp, mobileOverWifi, mobileUp);
            INetworkInformation highlighted;
            switch (type)
            {
                case MainConnectionType.Lan:
                    highlighted = lan;
                    break;
                case MainConnectionType.Wifi:
                case MainConnectionType.ONFI:
                    var current = _highlightedConnection as WifiInformation;
                    // The existing wrapper is kept while it wraps the same WifiConnection object,
                    // so SetMainConnection sees the same reference and does not notify again. A
                    // different connection object gets a new wrapper.
                    highlighted = current != null && ReferenceEquals(current.Connection, wifi) ? current : new WifiInformation(wifi);
                    break;
                case MainConnectionType.Mobile:
                    // The dongle's own NetworkInformation object is the one highlighted.
                    highlighted = dongle.NetworkInformation;
                    break;
                default:
                    highlighted = null;
                    break;
            }
            SetMainConnection(type, highlighted);
        }

        /// <summary>
        /// The kind of the main connection from what is up: LAN before Wi-Fi before mobile; a
        /// Wi-Fi that is the dongle's router counts as ONFI.
        /// </summary>
        internal static MainConnectionType Resolve(bool lanUp, bool wifiUp, bool mobileOverWifi, bool mobileUp)
        {
            // mobileOverWifi matters only when Wi-Fi is up, and mobileUp only when both LAN and
            // Wi-Fi are down.
            if (lanUp)
            {
                return MainConnectionType.Lan;
            }
            if (wifiUp)
            {
                return mobileOverWifi ? MainConnectionType.ONFI : MainConnectionType.Wifi;
            }
            if (mobileUp)
            {
                return MainConnectionType.Mobile;
            }
            return MainConnectionType.None;
        }

        /// <summary>
        /// A Wi-Fi connection seen as the network information of the main connection.
        /// </summary>
        internal sealed class WifiInformation : INetworkInformation
        {
            private readonly WifiConnection _connection;
            private readonly SignalStrength _signalQuality;

            /// <summary>
            /// The signal maximum and current value are copied here once, and SignalType is fixed
            /// to Wifi. DoWork builds a wrapper only when wifiUp holds, which requires a non-null
            /// connection.
            /// </summary>
            public WifiInformation(WifiConnection connection)
            {
                _connection = connection;
                _signalQuality = new SignalStrength
                {
                    SignalType = MainConnectionType.Wifi,
                    Maximum = connection.SignalQuality.Maximum,
                    Current = connection.SignalQuality.Current
                };
            }

            public WifiConnection Connection
            {
                get { return _connection; }
            }

            public string Name
            {
                get { return _connection.Name; }
            }

            public SignalStrength SignalQuality
            {
                get { return _signalQuality; }
            }

            /// <summary>
            /// Always Wifi, also when the main connection type is ONFI.
            /// </summary>
            public MainConnectionType ConnectionType
            {
                get { return MainConnectionType.Wifi; }
            }

            /// <summary>
            /// Reads and writes go to the wrapped connection, so stats set through either object
            /// are shared.
            /// </summary>
            public ConnectionStats CurrentStats
            {
                get { return _connection.CurrentStats; }
                set { _connection.CurrentStats = value; }
            }

            public LinkState ConnectionState
            {
                get { return _connection.ConnectionState; }
            }

            public Adapter AdapterInfo
            {
                get { return _connection.AdapterInfo; }
            }

            /// <summary>
            /// Stored on the wrapper rather than on the WifiConnection, so a new wrapper starts
            /// unhighlighted until SetMainConnection sets it.
            /// </summary>
            public bool IsHighlighted { get; set; }
        }

        private void SetMainConnection(MainConnectionType type, INetworkInformation highlighted)
        {
            // Returns only when both the type and the highlighted object are unchanged. A change
            // in either one, for example Wifi to ONFI on the same wrapper, goes through and
            // notifies.
            if (type == _mainConnectionType && ReferenceEquals(highlighted, _highlightedConnection))
            {
                return;
            }

            // The old object is cleared only when it differs, so the same object is never briefly
            // set to false.
            if (_highlightedConnection != null && !ReferenceEquals(_highlightedConnection, highlighted))
            {
                _highlightedConnection.IsHighlighted = false;
            }
            if (highlighted != null)
            {
                highlighted.IsHighlighted = true;
            }

            _highlightedConnection = highlighted;
            _mainConnectionType = type;
            OnPropertyChanged("MainConnectionType");
            OnPropertyChanged("HighlightedConnection");

            // The statistics follow the connection that carries the traffic.
            if (_connectionStatsService != null)
            {
                _connectionStatsService.Refresh();
            }

            // MainConnectionChanged is raised after the properties and the stats refresh, so
            // handlers already see the new type and highlight.
            var handler = MainConnectionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
