/*
 * Keeps one dongle as the current device, and connects, disconnects and watches it. SetDongle
 * swaps the device when the devices service's list updates or the SIM service asks for a reload.
 * The old connectors are stopped and released, then new ones are built for what the administrator,
 * the AT helper and the device's ports allow, and one of them becomes current. Connect checks the
 * SIM and the access point name against the operator's configuration before first the SIM and then
 * the current connector connect. State reaches ConnectionStateChanged only through SetState, and
 * DoWork polls the current connector for it.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.EventArguments;
using Factory = DORLATO.DashBoard.Core.Factory;
using LinkState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Manages the dongle in use: its SIM (through the SIM service) and its mobile data
    /// connection. A dongle gets one connector per way it can connect that the administrator
    /// allows and its AT helper supports: an NDIS adapter and a RAS dial-up entry. The NDIS one is
    /// preferred when allowed (AllowNdis, or else the operator's configuration).
    /// </summary>
    internal sealed class DongleService : RefreshService, IDongleService
    {
        /// <summary>
        /// Both ways are allowed by default, and being static, the value is the same for every
        /// instance.
        /// </summary>
        private static MobileConnectionType _adminAllowedConnectionType = MobileConnectionType.Ras | MobileConnectionType.Ndis;

        /// <summary>
        /// Held while SetDongle, AllowNdis, SelectNextConnector and OnStopped change the connector
        /// list or the current connector, so these changes do not run into each other.
        /// </summary>
        private readonly object _syncRoot = new object();
        private readonly IThreadSafeList<IDongleConnectionService> _connectionServices;
        private IOperatorConfigurationService _operatorService;
        private IConnectionStatsService _connectionStatsService;
        private IRoutingHelper _routingHelper;
        private IOverflowHandler _reloadHandler;
        private ISimService _simService;
        private IDevicesService _devicesService;
        private CompositeDevice _currentDongle;
        /// <summary>
        /// The selected port's RegValue of the current device when it was set. OnDevicesListUpdated
        /// compares against it to notice a port that changed in place.
        /// </summary>
        private string _currentPort;
        private IDongleConnectionService _currentConnector;
        /// <summary>
        /// The last state reported through ConnectionStateChanged. SetState compares against it so
        /// that the event fires only on a change.
        /// </summary>
        private ConnectionState _lastState;
        /// <summary>
        /// Null until set, and null means the operator's configuration decides whether NDIS may be
        /// used.
        /// </summary>
        private bool? _allowNdis;

        public DongleService()
        {
            _connectionServices = Factory.Instance.Lists.CreateThreadSafeList<IDongleConnectionService>(false);
            // Starts as Unconnected, so a first SetState(Unconnected) raises nothing.
            _lastState = ConnectionState.Unconnected;
            AvoidQuickRefresh = false;
        }

        #region Events

        public event EventHandler<CancelElementEventArgs<CompositeDevice>> CanConnect;
        public event EventHandler<ElementEventArgs<CompositeDevice>> Connecting;
        public event EventHandler<ConnectionEventArgs<CompositeDevice>> Connected;
        public event EventHandler<ElementEventArgs<CompositeDevice>> Disconnecting;
        public event EventHandler<ConnectionEventArgs<CompositeDevice>> Disconnected;
        public event EventHandler<ElementEventArgs<CompositeDevice>> CurrentDongleChanging;
        public event EventHandler<ElementEventArgs<CompositeDevice>> CurrentDongleChanged;
        public event EventHandler<ElementEventArgs<ConnectionState>> ConnectionStateChanged;
        public event EventHandler DeviceReloadOverflow;
        public event EventHandler<ElementEventArgs<MobileConnectionException>> ConnectionErrorOccured;
        public event EventHandler EmptyAccessPointName;
        public event EventHandler<ElementEventArgs<string>> UnallowedAccessPointName;
        public event EventHandler<ElementEventArgs<bool>> ActivatingWifiAccessMode;

        #endregion

        #region Administrator limit

        /// <summary>
        /// The ways of connecting the administrator allows, shared by all dongle services.
        /// </summary>
        public static MobileConnectionType GetAdminAllowedConnectionType()
        {
            return _adminAllowedConnectionType;
        }

        public static void SetAdminAllowedConnectionType(MobileConnectionType value)
        {
            // Existing connectors keep their ways of connecting; the new value counts from the
            // next SetDongle, when CreateConnectors reads it.
            _adminAllowedConnectionType = value;
        }

        #endregion

        #region Properties

        public override string FriendlyName
        {
            get { return "DongleService"; }
        }

        public bool SupportsNdis
        {
            // True when a connector with the NDIS flag was built for the current dongle, whether
            // or not NDIS is allowed to be used.
            get { return FindConnector(MobileConnectionType.Ndis) != null; }
        }

        /// <summary>
        /// Gets or sets whether the NDIS connector may be used; null leaves it to the operator's
        /// configuration. A change selects the connector again.
        /// </summary>
        public bool? AllowNdis
        {
            get { return _allowNdis; }
            set
            {
                // Setting the same value, null included, does nothing. Otherwise the preferred
                // connector is chosen again; with no connectors yet, the choice is left to the
                // next SetDongle.
                if (_allowNdis == value)
                {
                    return;
                }
                _allowNdis = value;
                lock (_syncRoot)
                {
                    if (_connectionServices.Count > 0)
                    {
                        CurrentConnector = SelectPreferredConnector();
                    }
                }
            }
        }

        public bool RaiseExceptions { get; set; }

        public ChecksTimeout ConnectionTimeout
        {
            // Built afresh from the settings on each read, so a changed setting applies to the
            // next disconnect.
            get { return new ChecksTimeout(DongleSettings.Default.ConnectionTimeout, DongleSettings.Default.ConnectionCheckInterval); }
        }

        public CompositeDevice CurrentDongle
        {
            get { return _currentDongle; }
        }

        public bool IsSimReady
        {
            get { return _simService != null && _simService.IsSimReady; }
        }

        public IDongleConnectionService CurrentConnector
        {
            get { return _currentConnector; }
            set
            {
                if (ReferenceEquals(_currentConnector, value))
                {
                    return;
                }
                _currentConnector = value;
                // The new connector is handed to the SIM's mobile network info service and to the
                // stats service so that both read from it. Setting the same reference skips all of
                // this, PropertyChanged included.
                if (_simService != null && _simService.MobileNetworkInfoService != null)
                {
                    _simService.MobileNetworkInfoService.CurrentConnector = value;
                }
                if (_connectionStatsService != null)
                {
                    _connectionStatsService.DongleConnectionService = value;
                }
                OnPropertyChanged("CurrentConnector");
            }
        }

        public IThreadSafeList<IDongleConnectionService> ConnectionServices
        {
            get { return _connectionServices; }
        }

        public IOperatorConfigurationService OperatorService
        {
            get { return _operatorService; }
        }

        public ISimService SimService
        {
            get { return _simService; }
            set
            {
                // The old SIM service's handlers are removed before the new one is taken, so no
                // reload or ready calls keep coming from the old service.
                if (_simService != null)
                {
                    _simService.DeviceNeedsReload -= OnDeviceNeedsReload;
                    _simService.SimReady -= OnSimReady;
                }
                _simService = value;
                if (_simService != null)
                {
                    _simService.DeviceNeedsReload += OnDeviceNeedsReload;
                    _simService.SimReady += OnSimReady;
                }
            }
        }

        public IRoutingHelper RoutingHelper
        {
            get { return _routingHelper; }
        }

        public IDevicesService DevicesService
        {
            get { return _devicesService; }
            set
            {
                // The same swap as in SimService: only the service set last reports device list
                // updates here.
                if (_devicesService != null)
                {
                    _devicesService.DevicesListUpdated -= OnDevicesListUpdated;
                }
                _devicesService = value;
                if (_devicesService != null)
                {
                    _devicesService.DevicesListUpdated += OnDevicesListUpdated;
                }
            }
        }

        public IConnectionStatsService GetConnectionStatsService()
        {
            return _connectionStatsService;
        }

        public void SetConnectionStatsService(IConnectionStatsService value)
        {
            _connectionStatsService = value;
        }

        public void SetOperatorConfigurationService(IOperatorConfigurationService value)
        {
            _operatorService = value;
        }

        public void SetRoutingHelper(IRoutingHelper value)
        {
            _routingHelper = value;
        }

        private IOverflowHandler ReloadHandler
        {
            get
            {
                // Created on the first reload request and then kept, so its signal count spans all
                // later reloads. Its limits come from DongleSettings and are read only here.
                if (_reloadHandler == null)
                {
                    _reloadHandler = Factory.Instance.Helpers.CreateOverflowHandler();
                    _reloadHandler.MaxSignalsCount = DongleSettings.Default.ReloadOverflowCount;
                    _reloadHandler.SignalInterval = DongleSettings.Default.ReloadOverflowInterval;
                    _reloadHandler.SignalsOverflow += OnReloadOverflow;
                    _reloadHandler.Initialize();
                }
                return _reloadHandler;
            }
        }

        #endregion

        public void Initialize()
        {
            if (_simService != null)
            {
                // Only the SIM service is initialized here; the connectors come later, with
                // SetDongle.
                _simService.Initialize();
            }
        }

        #region Dongle

        /// <summary>
        /// Makes the given device the managed one (null for none). Its connectors are built, the
        /// preferred one becomes current, and its SIM is brought up; the connectors of the
        /// previous device are stopped and released first.
        /// </summary>
        public void SetDongle(CompositeDevice device, bool forceChange)
        {
            lock (_syncRoot)
            {
                // Without forceChange, setting the same device does nothing. With forceChange,
                // everything is rebuilt for it, as after a port change or a reload.
                if (!forceChange && Equals(device, _currentDongle))
                {
                    return;
                }

                RaiseDongle(CurrentDongleChanging, device);

                // The old connectors go before the new device is stored, so they stop with the
                // device they were set up for.
                ReleaseConnectors();
                _currentDongle = device;
                _currentPort = GetPortName(device);
                if (_simService != null)
                {
                    // The SIM service gets the device before the connectors are built, because
                    // CreateConnectors reads the supported connection types and the NDIS factory
                    // from its AT helper.
                    _simService.SetDongle(device, forceChange);
                }
                if (device != null)
                {
                    CreateConnectors(device);
                }
                CurrentConnector = SelectPreferredConnector();
                // The starting state comes from the device's own network information, not from a
                // connector.
                SetState(device == null ? ConnectionState.Unconnected : ConnectionStatus.FromLinkState(device.NetworkInformation.ConnectionState));
            }

            // Raised after the lock is released, while CurrentDongleChanging is raised inside it.
            RaiseDongle(CurrentDongleChanged, device);
        }

        private void CreateConnectors(CompositeDevice device)
        {
            MobileConnectionType allowed = GetAdminAllowedConnectionType();
            IATSimHelper atHelper = _simService == null || _simService.SimHelper == null ? null : _simService.SimHelper.ATCommandsHelper;
            // Without an AT helper, only RAS is taken as supported.
            MobileConnectionType supported = atHelper == null ? MobileConnectionType.Ras : atHelper.SupportedConnections;

            // A way is built only when its bit is in both allowed and supported: with allowed Ras
            // | Ndis and supported Ras, only the RAS connector is built. NDIS also needs the
            // helper's factory and a network card, and RAS needs a modem. NDIS is added first, so
            // it comes first in the list.
            if ((allowed & supported & MobileConnectionType.Ndis) != 0 && atHelper.NdisApiHelperFactory != null && device.FirstNetworkCard != null)
            {
                AddConnector(Factory.Instance.Library.CreateNdisService(atHelper.NdisApiHelperFactory), device, device.FirstNetworkCard);
            }
            if ((allowed & supported & MobileConnectionType.Ras) != 0 && device.FirstModem != null)
            {
                AddConnector(Factory.Instance.Library.CreateRasService(), device, device.FirstModem);
            }
        }

        private void AddConnector(IDongleConnectionService connector, CompositeDevice device, DeviceInfo port)
        {
            // The connector gets its helpers and error mode before SetInfo, and SetInfo decides
            // whether it can serve the device. If it has no Dongle afterwards, it is disposed and
            // never listed.
            connector.RoutingHelper = _routingHelper;
            connector.OperatorService = _operatorService;
            connector.RaiseConnectionErrors = RaiseExceptions;
            connector.SetInfo(device, port);
            if (connector.Dongle == null)
            {
                connector.Dispose();
                return;
            }

            // Handlers are attached before Start, so state changes and errors from the moment it
            // starts reach this service.
            connector.ErrorOccured += OnConnectorErrorOccured;
            connector.ConnectionStateChanged += OnConnectorStateChanged;
            connector.Start();
            _connectionServices.Add(connector);
        }

        private void ReleaseConnectors()
        {
            // Cleared first, so the network info and stats services let go of the connector before
            // it is stopped.
            CurrentConnector = null;
            // A copy is walked because the list is cleared afterwards. Handlers come off before
            // Stop, so the states a stopping connector reports are not taken as this dongle's. A
            // connector that fails to stop is traced as a warning, and the rest are still
            // released.
            foreach (IDongleConnectionService connector in new List<IDongleConnectionService>(_connectionServices))
            {
                connector.ErrorOccured -= OnConnectorErrorOccured;
                connector.ConnectionStateChanged -= OnConnectorStateChanged;
                try
                {
                    connector.Stop();
                    connector.SetInfo(null, null);
                    connector.Dispose();
                }
                catch (Exception e)
                {
                    TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch19, e);
                }
            }
            _connectionServices.Clear();
        }

        /// <summary>
        /// The NDIS connector when NDIS may be used, otherwise the first other one.
        /// </summary>
        private IDongleConnectionService SelectPreferredConnector()
        {
            IDongleConnectionService ndis = FindConnector(MobileConnectionType.Ndis);
            if (ndis != null && IsNdisAllowed())
            {
                return ndis;
            }
            // Otherwise the first connector in list order that is not the NDIS one is taken.
            foreach (IDongleConnectionService connector in _connectionServices.Items)
            {
                if (!ReferenceEquals(connector, ndis))
                {
                    return connector;
                }
            }
            // Reached when there is no other connector: the NDIS connector is returned even though
            // NDIS is not allowed, or null when the list is empty.
            return ndis;
        }

        private bool IsNdisAllowed()
        {
            // An explicit AllowNdis wins over the operator. Without a configuration or its RAS
            // part, NDIS is not allowed.
            if (_allowNdis.HasValue)
            {
                return _allowNdis.Value;
            }
            IOperatorConfiguration configuration = _operatorService == null ? null : _operatorService.Current;
            return configuration != null && configuration.RasConfiguration != null && configuration.RasConfiguration.AllowNdis;
        }

        private IDongleConnectionService FindConnector(MobileConnectionType type)
        {
            foreach (IDongleConnectionService connector in _connectionServices.Items)
            {
                // Matches on any shared flag bit, so the first connector in list order whose type
                // includes the asked type is returned.
                if ((connector.ConnectionType & type) != 0)
                {
                    return connector;
                }
            }
            return null;
        }

        public void SelectNextConnector()
        {
            lock (_syncRoot)
            {
                var connectors = new List<IDongleConnectionService>(_connectionServices.Items);
                if (connectors.Count == 0)
                {
                    CurrentConnector = null;
                    return;
                }
                int index = connectors.IndexOf(_currentConnector);
                // Cycles in list order: with two connectors and the second one current, index 1
                // gives (1 + 1) % 2 = 0, the first. A current connector that is not in the list
                // gives index -1, so the first one is taken.
                CurrentConnector = connectors[(index + 1) % connectors.Count];
            }
        }

        /// <summary>
        /// Follows the devices list: a managed device that is gone is released, one whose AT port
        /// changed in place (the support tab's ports) is taken again on it, and without one the
        /// first usable device listed is taken, unless devices must not be chosen without the
        /// user (IServices.AutoSelectDevice, switched off while drivers are installed).
        /// </summary>
        private void OnDevicesListUpdated(object sender, ElementsChangedEventArgs<CompositeDevice> e)
        {
            CompositeDevice current = _currentDongle;
            if (current != null && e.RemovedElements.Contains(current))
            {
                // A removed device is let go. current becomes null so that the search below may
                // pick another device from this same update.
                SetDongle(null, false);
                current = null;
            }
            else if (current != null && GetPortName(current) != _currentPort)
            {
                // Forced, because the device object is the same and only its port has moved.
                SetDongle(current, true);
            }

            IServices services = Factory.Instance.Library == null ? null : Factory.Instance.Library.Services;
            // A kept device ends the handling here. Without the factory's Library or its Services,
            // automatic choice is taken as allowed.
            if (current != null || (services != null && !services.AutoSelectDevice))
            {
                return;
            }

            // New devices come first, then everything the devices service lists. The first valid
            // device not removed in this update is taken; SetDongle takes the lock itself.
            var candidates = new List<CompositeDevice>(e.NewElements);
            if (_devicesService != null)
            {
                candidates.AddRange(_devicesService.Devices.Items);
            }
            foreach (CompositeDevice device in candidates)
            {
                if (device != null && device.IsValid && !e.RemovedElements.Contains(device))
                {
                    SetDongle(device, false);
                    break;
                }
            }
        }

        private static string GetPortName(CompositeDevice device)
        {
            // Null for no device or no selected port, so two such devices compare as having the
            // same port.
            return device == null || device.SelectedPort == null ? null : device.SelectedPort.RegValue;
        }

        /// <summary>
        /// The device is taken again, unless this reload overflows (the handler's Signal answers
        /// true then, and DeviceReloadOverflow is raised).
        /// </summary>
        private void OnDeviceNeedsReload(object sender, EventArgs e)
        {
            if (!ReloadHandler.Signal())
            {
                // The device is read now, before the background task runs. It is set again with
                // force so its connectors are rebuilt even though the device has not changed.
                CompositeDevice device = _currentDongle;
                TaskManager.ExecuteBackground(() => SetDongle(device, true));
            }
        }

        private void OnReloadOverflow(object sender, EventArgs e)
        {
            var handler = DeviceReloadOverflow;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnSimReady(object sender, EventArgs e)
        {
            // A refresh is asked for once the SIM is ready.
            Refresh();
        }

        #endregion

        #region Access point

        /// <summary>
        /// An access point name the operator forbids: one of its unallowed names, or, when only
        /// known names may be used, one that is not known. Names compare without regard to case.
        /// </summary>
        public bool IsUnallowedApn(string value)
        {
            IOperatorConfiguration configuration = _operatorService == null ? null : _operatorService.Current;
            if (configuration == null || configuration.RasConfiguration == null || string.IsNullOrEmpty(value))
            {
                return false;
            }

            IRasConfiguration ras = configuration.RasConfiguration;
            // The forbidden list is checked first, so a name in both lists is refused. For
            // example, with OnlyKnownApns set and KnownApns holding internet, the value INTERNET
            // passes and any other name is refused. Without a configuration, or for an empty name,
            // nothing is refused.
            if (Contains(ras.UnallowedApns, value))
            {
                return true;
            }
            return ras.OnlyKnownApns && !Contains(ras.KnownApns, value);
        }

        private static bool Contains(IEnumerable<string> names, string value)
        {
            if (names == null)
            {
                // A missing list holds no names.
                return false;
            }
            foreach (string name in names)
            {
                if (string.Equals(name, value, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private string GetAccessPointName()
        {
            ISimHelper simHelper = _simService == null ? null : _simService.SimHelper;
            if (simHelper == null)
            {
                return null;
            }
            string apn = simHelper.SimContext.AccessPointNameToUse;
            // The SIM context's name wins when it is not empty; otherwise the current SIM info's
            // name is used.
            return string.IsNullOrEmpty(apn) ? simHelper.CurrentInfo.AccessPointName : apn;
        }

        /// <summary>
        /// Gives the connection properties (from a .rasx file) to every connector; the credentials
        /// are written to the dial-up entry when asked.
        /// </summary>
        public void UpdateConnectionProperties(RasProperties rasProperties, bool updateCredentials)
        {
            foreach (IDongleConnectionService connector in _connectionServices.Items)
            {
                // The same properties object is handed to every connector. Credentials are written
                // only for connectors that are a ConnectionManagerBase with an IRasHelper as their
                // connection helper.
                connector.ConnectionProperties = rasProperties;
                var manager = connector as ConnectionManagerBase;
                var rasHelper = manager == null ? null : manager.ConnectionHelper as IRasHelper;
                if (updateCredentials && rasHelper != null)
                {
                    rasHelper.SetRasCredentials(rasProperties);
                }
            }
        }

        #endregion

        #region Connection

        public ActionStatus ConnectSync()
        {
            return Connect(false);
        }

        public ActionStatus ConnectAsync()
        {
            return Connect(true);
        }

        /// <summary>
        /// Connects the current dongle. Nothing starts without a dongle, a connector or a ready
        /// SIM, when a CanConnect handler cancels, or when the access point name is missing or
        /// forbidden (EmptyAccessPointName or UnallowedAccessPointName is raised).
        /// </summary>
        private ActionStatus Connect(bool async)
        {
            CompositeDevice dongle = _currentDongle;
            IDongleConnectionService connector = _currentConnector;
            if (dongle == null || connector == null)
            {
                // No dongle or connector gives NotStarted, an unready SIM gives Required, a cancel
                // gives Cancelled, a missing name gives ConfigurationError and a forbidden one
                // gives Denied. All of these return before any state change or Connecting event.
                return ActionStatus.NotStarted;
            }
            if (!IsSimReady)
            {
                return ActionStatus.Required;
            }

            var canConnect = new CancelElementEventArgs<CompositeDevice>(dongle);
            var canConnectHandler = CanConnect;
            if (canConnectHandler != null)
            {
                canConnectHandler(this, canConnect);
                if (canConnect.Cancel)
                {
                    return ActionStatus.Cancelled;
                }
            }

            string apn = GetAccessPointName();
            if (string.IsNullOrEmpty(apn))
            {
                var handler = EmptyAccessPointName;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
                return ActionStatus.ConfigurationError;
            }
            if (IsUnallowedApn(apn))
            {
                var handler = UnallowedAccessPointName;
                if (handler != null)
                {
                    handler(this, new ElementEventArgs<string>(apn));
                }
                return ActionStatus.Denied;
            }

            RaiseDongle(Connecting, dongle);
            SetState(ConnectionState.Connecting);
            ActionStatus status;
            try
            {
                // The SIM side connects before the connector. If it refuses, the state turns to
                // Error and the connector is not asked.
                if (!_simService.Connect())
                {
                    SetState(ConnectionState.Error);
                    return ActionStatus.Failure;
                }
                // An NDIS connector dials with the operator's entry, as the dial-up one makes it
                // (MobileConnection), unless the entry editor gave one, and the access point above.
                IRasConfiguration ras = _operatorService.Current.RasConfiguration;
                // A properties object already on the connector is reused, and only its
                // AccessPointName is replaced.
                RasProperties properties = connector.ConnectionProperties ?? new RasProperties { Name = ras.MobileConnectivityName, PhoneNumber = ras.DialNumber };
                properties.AccessPointName = apn;
                connector.ConnectionProperties = properties;
                status = async ? connector.ConnectAsync() : connector.ConnectSync();
            }
            catch (Exception e)
            {
                // A refusal of the device itself (a router's answer) is a connection error too.
                OnConnectionError(e as MobileConnectionException ?? new MobileConnectionException(connector.ConnectionType, e.Message));
                SetState(ConnectionState.Error);
                if (RaiseExceptions)
                {
                    throw;
                }
                return ActionStatus.Exception;
            }

            // Only a synchronous success marks Connected here. An asynchronous success leaves the
            // state and the Connected event to OnConnectorStateChanged, once the connector reports
            // it. Any other status reads the connector's actual state back.
            if (status == ActionStatus.Success && !async)
            {
                SetState(ConnectionState.Connected);
                RaiseConnection(Connected, dongle);
            }
            else if (status != ActionStatus.Success)
            {
                UpdateConnectionStatus();
            }
            return status;
        }

        public ActionStatus DisconnectSync()
        {
            CompositeDevice dongle = _currentDongle;
            IDongleConnectionService connector = _currentConnector;
            if (dongle == null || connector == null)
            {
                return ActionStatus.NotStarted;
            }

            RaiseDongle(Disconnecting, dongle);
            ActionStatus status;
            try
            {
                // Only MobileConnectionException is caught here; TryDisconnect turns any other
                // exception into a status.
                status = connector.DisconnectSync(ConnectionTimeout.Timeout);
            }
            catch (MobileConnectionException e)
            {
                OnConnectionError(e);
                if (RaiseExceptions)
                {
                    throw;
                }
                return ActionStatus.Exception;
            }

            if (status == ActionStatus.Success)
            {
                // On success, the SIM side disconnects only when the SIM is ready. Other statuses
                // leave the state as it was.
                if (_simService != null && _simService.IsSimReady)
                {
                    _simService.Disconnect();
                }
                SetState(ConnectionState.Unconnected);
                RaiseConnection(Disconnected, dongle);
            }
            return status;
        }

        public ActionStatus DisconnectSyncIfConnected()
        {
            ConnectionState state = GetConnectionState();
            // Connecting counts as connected, so a connection still on its way is stopped too.
            if (state != ConnectionState.Connected && state != ConnectionState.Connecting)
            {
                return ActionStatus.ActionNotNeeded;
            }
            return DisconnectSync();
        }

        /// <summary>
        /// Disconnects, reporting any error as a status rather than throwing.
        /// </summary>
        public ActionStatus TryDisconnect()
        {
            try
            {
                return DisconnectSyncIfConnected();
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch19, e);
                return ActionStatus.Exception;
            }
        }

        public ConnectionState GetConnectionState()
        {
            CompositeDevice dongle = _currentDongle;
            IDongleConnectionService connector = _currentConnector;
            if (dongle == null)
            {
                return ConnectionState.Unconnected;
            }
            if (connector == null)
            {
                // With no connector, the device's own link state is used.
                return ConnectionStatus.FromLinkState(dongle.NetworkInformation.ConnectionState);
            }

            ConnectionErrorInfo errorInfo;
            LinkState linkState = connector.GetConnectionState(out errorInfo);
            if (linkState == LinkState.Unknown)
            {
                // An Unknown link state makes the connector read the full status. That also
                // updates the last state and may raise ConnectionStateChanged.
                return UpdateConnectionStatus().State;
            }
            return ConnectionStatus.FromLinkState(linkState);
        }

        public ConnectionStatus UpdateConnectionStatus()
        {
            IDongleConnectionService connector = _currentConnector;
            if (connector == null)
            {
                // With no connector, Unconnected is returned without touching the last state.
                return new ConnectionStatus(ConnectionState.Unconnected);
            }

            ConnectionStatus status = connector.UpdateConnectionStatus();
            SetState(status.State);
            return status;
        }

        protected override void DoWork()
        {
            // Each refresh pass polls the current connector, so state changes are noticed even
            // when the connector raises no event.
            UpdateConnectionStatus();
        }

        private void SetState(ConnectionState state)
        {
            if (_lastState == state)
            {
                return;
            }
            _lastState = state;
            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                handler(this, new ElementEventArgs<ConnectionState>(state));
            }
        }

        private void OnConnectorStateChanged(object sender, ElementEventArgs<ConnectionStatus> e)
        {
            // Only the current connector's events count; the others built for the same dongle are
            // ignored.
            if (!ReferenceEquals(sender, _currentConnector) || e.Element == null)
            {
                return;
            }

            // The previous state is read before SetState overwrites it, to tell a crossing into or
            // out of Connected. These events are marked unsolicited, unlike those from Connect and
            // DisconnectSync. For example, Connecting to Connected raises Connected, and Connected
            // to Error raises Disconnected.
            ConnectionState previous = _lastState;
            SetState(e.Element.State);
            CompositeDevice dongle = _currentDongle;
            if (previous != ConnectionState.Connected && e.Element.State == ConnectionState.Connected)
            {
                RaiseConnection(Connected, dongle, true);
            }
            else if (previous == ConnectionState.Connected && e.Element.State != ConnectionState.Connected)
            {
                RaiseConnection(Disconnected, dongle, true);
            }
            if (e.Element.Exception != null)
            {
                // An exception carried by the status is forwarded as a connection error after the
                // state events.
                OnConnectionError(e.Element.Exception);
            }
        }

        private void OnConnectorErrorOccured(object sender, ElementEventArgs<MobileConnectionException> e)
        {
            OnConnectionError(e.Element);
        }

        private void OnConnectionError(MobileConnectionException exception)
        {
            var handler = ConnectionErrorOccured;
            if (handler != null)
            {
                handler(this, new ElementEventArgs<MobileConnectionException>(exception));
            }
        }

        #endregion

        #region Modes

        public bool IsAutoConnect()
        {
            IDongleConnectionService connector = _currentConnector;
            // False when there is no current connector.
            return connector != null && connector.IsAutoConnect();
        }

        public void SwitchAutoConnectMode()
        {
            IDongleConnectionService connector = _currentConnector;
            if (connector == null || !connector.SupportsAutoConnect)
            {
                return;
            }

            bool value = !connector.IsAutoConnect();
            // The SIM info is updated only when the device accepted the change, so it keeps
            // matching the device.
            if (connector.ChangeAutoConnect(value) == ActionStatus.Success && _simService != null && _simService.SimHelper != null)
            {
                _simService.SimHelper.CurrentInfo.IsAutoConnect = value;
            }
        }

        public void SwitchWifiAccessActivationMode()
        {
            ISimHelper simHelper = _simService == null ? null : _simService.SimHelper;
            if (simHelper == null || !simHelper.SupportsWifiAccess)
            {
                return;
            }
            // Flips the current activation. Nothing happens without a SIM helper or without Wi-Fi
            // access support.
            SetWifiAccessActivationMode(!simHelper.IsWifiAccessActivated());
        }

        /// <summary>
        /// Turns the Wi-Fi access of a router device on or off; ActivatingWifiAccessMode tells the
        /// change first.
        /// </summary>
        public bool SetWifiAccessActivationMode(bool enabled)
        {
            ISimHelper simHelper = _simService == null ? null : _simService.SimHelper;
            if (simHelper == null || !simHelper.SupportsWifiAccess)
            {
                return false;
            }

            var handler = ActivatingWifiAccessMode;
            if (handler != null)
            {
                // Handlers hear the requested value before the command runs, whatever its outcome.
                // The returned bool is the command set's result.
                handler(this, new ElementEventArgs<bool>(enabled));
            }
            return simHelper.RunLockedCommandsSet(() => simHelper.SetWifiAccessActivation(enabled));
        }

        #endregion

        protected override void OnStopped()
        {
            // The base stop runs first, then the connectors are released under the lock, as
            // SetDongle does.
            base.OnStopped();
            lock (_syncRoot)
            {
                ReleaseConnectors();
            }
        }

        private void RaiseDongle(EventHandler<ElementEventArgs<CompositeDevice>> handler, CompositeDevice device)
        {
            if (handler != null)
            {
                handler(this, new ElementEventArgs<CompositeDevice>(device));
            }
        }

        private void RaiseConnection(EventHandler<ConnectionEventArgs<CompositeDevice>> handler, CompositeDevice device, bool isUnsolicited = false)
        {
            if (handler != null)
            {
                // isUnsolicited stays false for Connect and DisconnectSync and is true only from
                // OnConnectorStateChanged.
                handler(this, new ConnectionEventArgs<CompositeDevice>(device, isUnsolicited));
            }
        }
    }
}
