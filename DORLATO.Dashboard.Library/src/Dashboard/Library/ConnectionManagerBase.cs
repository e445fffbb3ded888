/*
 * Base class for a dongle's connectors: it holds the bound composite device, forwards connection,
 * auto-connect and mobile-data calls to the ConnectionHelper a subclass supplies, and writes each
 * outcome into the device's NetworkInformation. A subclass provides the helper and routing helper,
 * implements attaching and releasing a device, calls SetConnectionType, and calls SubscribeHelper
 * so the helper's error and state events are relayed through this class's own events. SetInfo must
 * bind a device before connecting, because both connect calls first reset the device's statistics
 * and refuse without one. Dispose unbinds the device before handing over to the subclass's own
 * cleanup.
 */
using System;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.DashBoard.Core.EventArguments;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;
using LinkState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Base of the connectors of a dongle (RAS dial-up, NDIS adapter): binds one composite
    /// device and one of its ports, and passes the connection calls to the helper of the
    /// subclass, keeping the device's network information up to date.
    /// </summary>
    internal abstract class ConnectionManagerBase : MinimalService, IDongleConnectionService
    {
        /// <summary>
        /// Set only through SetConnectionType; UpdateConnectionStatus uses it to label the
        /// MobileConnectionException it builds.
        /// </summary>
        private MobileConnectionType _connectionType;
        /// <summary>
        /// The device bound by SetInfo, or null. Every write to NetworkInformation checks it first,
        /// so a connector without a device still forwards calls to the helper.
        /// </summary>
        private CompositeDevice _dongle;
        private IOperatorConfigurationService _operatorService;
        /// <summary>
        /// Makes Dispose do its work once; a second call returns straight away.
        /// </summary>
        private bool _disposed;

        public event EventHandler<ElementEventArgs<MobileConnectionException>> ErrorOccured;

        public event EventHandler<ElementEventArgs<ConnectionStatus>> ConnectionStateChanged;

        #region Properties

        public CompositeDevice Dongle
        {
            get { return _dongle; }
        }

        public MobileConnectionType ConnectionType
        {
            get { return _connectionType; }
        }

        public abstract RasProperties ConnectionProperties { get; set; }

        /// <summary>
        /// When true, ConnectSync throws the host-reported error of a failed dial instead of only
        /// returning the failure status.
        /// </summary>
        public bool RaiseConnectionErrors { get; set; }

        public abstract IRoutingHelper RoutingHelper { get; set; }

        public IOperatorConfigurationService OperatorService
        {
            get { return _operatorService; }
            set { _operatorService = value; }
        }

        /// <summary>
        /// Gets the helper that talks to the host (RAS API, NDIS driver).
        /// </summary>
        public abstract IConnectionHelper ConnectionHelper { get; }

        /// <summary>
        /// This and the properties below are read from ConnectionHelper on every access, so they
        /// always reflect the helper the subclass currently returns.
        /// </summary>
        public Guid ConnectionId
        {
            get { return ConnectionHelper.ConnectionId; }
        }

        public Adapter VirtualAdapter
        {
            get { return ConnectionHelper.VirtualAdapter; }
        }

        /// <summary>
        /// The only helper setting that can be written through this class.
        /// </summary>
        public bool CanInteractWithUser
        {
            get { return ConnectionHelper.CanInteractWithUser; }
            set { ConnectionHelper.CanInteractWithUser = value; }
        }

        public bool CanConnectOnError
        {
            get { return ConnectionHelper.CanConnectOnError; }
        }

        public bool CanDisconnectOnError
        {
            get { return ConnectionHelper.CanDisconnectOnError; }
        }

        public bool SupportsAutoConnect
        {
            get { return ConnectionHelper.SupportsAutoConnect; }
        }

        public bool SupportsMobileDataSwitch
        {
            get { return ConnectionHelper.SupportsMobileDataSwitch; }
        }

        #endregion

        protected void SetConnectionType(MobileConnectionType connectionType)
        {
            _connectionType = connectionType;
        }

        #region Device binding

        /// <summary>
        /// Binds the connector to a device and the port it connects through. The device held
        /// before is released first; a device that cannot be attached leaves the connector
        /// without a device.
        /// </summary>
        public void SetInfo(CompositeDevice compositeDevice, DeviceInfo device)
        {
            // The release runs even when the same device is bound again, so a rebind always goes
            // through ReleaseDongle and then TryAttachDongle.
            if (_dongle != null)
            {
                ReleaseDongle(_dongle);
                _dongle = null;
            }

            // A null compositeDevice, as Dispose passes, only releases the old device;
            // TryAttachDongle is not called.
            if (compositeDevice != null && TryAttachDongle(compositeDevice, device))
            {
                _dongle = compositeDevice;
            }
        }

        protected abstract void ReleaseDongle(CompositeDevice device);

        protected abstract bool TryAttachDongle(CompositeDevice device, DeviceInfo port);

        #endregion

        #region Connection

        public Uri GetConfigurationUri()
        {
            return ConnectionHelper.GetConfigurationUri();
        }

        /// <summary>
        /// The order is reset, dial, record: statistics and error are cleared first so this dial's
        /// outcome is not mixed with the last one. Without a device nothing is dialled and
        /// ConfigurationError is returned.
        /// </summary>
        public ActionStatus ConnectSync()
        {
            if (!ResetNetworkStats())
            {
                return ActionStatus.ConfigurationError;
            }

            ActionStatus status = ConnectionHelper.ConnectSync();
            // Records the connected state, adapter and routes, but only when the dial returned
            // Success.
            OnConnectionDone(status);

            // A failed dial is raised as the error the host reports when the caller asked for it.
            if (RaiseConnectionErrors && (status == ActionStatus.Failure || status == ActionStatus.Exception))
            {
                // The state is read again to get the host's error code; a missing or zero code
                // gives no exception, and the failure status is then returned as usual.
                ConnectionStatus connectionStatus = UpdateConnectionStatus();
                if (connectionStatus.Exception != null)
                {
                    throw connectionStatus.Exception;
                }
            }
            return status;
        }

        /// <summary>
        /// Unlike ConnectSync, the outcome is not recorded here; later states reach the device only
        /// through the helper events handled in OnHelperConnectionStateChanged.
        /// </summary>
        public ActionStatus ConnectAsync()
        {
            if (!ResetNetworkStats())
            {
                return ActionStatus.ConfigurationError;
            }

            return ConnectionHelper.ConnectAsync();
        }

        public ActionStatus DisconnectSync(TimeSpan timeout)
        {
            ActionStatus status = ConnectionHelper.DisconnectSync(timeout);
            // The device is marked disconnected only after a successful disconnect; a timeout or
            // failure leaves the stored state unchanged.
            if (status == ActionStatus.Success && _dongle != null)
            {
                _dongle.NetworkInformation.ConnectionState = LinkState.Disconnected;
            }
            return status;
        }

        public ConnectionStats GetStats()
        {
            return ConnectionHelper.GetStats();
        }

        /// <summary>
        /// Unlike UpdateConnectionStatus, this only reads the state and leaves the device's network
        /// information untouched.
        /// </summary>
        public LinkState GetConnectionState(out ConnectionErrorInfo connectionErrorInfo)
        {
            return ConnectionHelper.GetConnectionState(out connectionErrorInfo);
        }

        /// <summary>
        /// Reads the state from the helper, writes it and its error into the device's network
        /// information and returns it as a status.
        /// </summary>
        public ConnectionStatus UpdateConnectionStatus()
        {
            ConnectionErrorInfo errorInfo;
            LinkState linkState = ConnectionHelper.GetConnectionState(out errorInfo);
            if (_dongle != null)
            {
                _dongle.NetworkInformation.ErrorInfo = errorInfo;
                _dongle.NetworkInformation.ConnectionState = linkState;
            }

            var status = new ConnectionStatus(ConnectionStatus.FromLinkState(linkState));
            // A code of 0 means no error, so an errorInfo with Code 0 still yields a status
            // without an exception.
            if (errorInfo != null && errorInfo.Code != 0)
            {
                status.Exception = new MobileConnectionException(ConnectionType, errorInfo.Code, errorInfo.Message);
            }
            return status;
        }

        public bool IsAutoConnect()
        {
            // The && short-circuits, so the helper's IsAutoConnect is never called when
            // auto-connect is unsupported; that case reads as false.
            return ConnectionHelper.SupportsAutoConnect && ConnectionHelper.IsAutoConnect();
        }

        public ActionStatus ChangeAutoConnect(bool value)
        {
            if (!ConnectionHelper.SupportsAutoConnect)
            {
                // NotStarted tells the caller that nothing was changed because the helper lacks
                // the feature; the mobile-data switch below follows the same pattern.
                return ActionStatus.NotStarted;
            }
            return ConnectionHelper.ChangeAutoConnect(value);
        }

        public bool IsMobileDataSwitchActivated()
        {
            return ConnectionHelper.SupportsMobileDataSwitch && ConnectionHelper.IsMobileDataSwitchActivated();
        }

        public ActionStatus ChangeMobileDataSwitch(bool value)
        {
            if (!ConnectionHelper.SupportsMobileDataSwitch)
            {
                return ActionStatus.NotStarted;
            }
            return ConnectionHelper.ChangeMobileDataSwitch(value);
        }

        /// <summary>
        /// Prepares the device for a new connection: its statistics start again from zero. There
        /// is nothing to prepare without a device.
        /// </summary>
        protected virtual bool ResetNetworkStats()
        {
            // Returning false here is what makes both connect calls answer ConfigurationError when
            // no device is bound.
            if (_dongle == null)
            {
                return false;
            }

            _dongle.NetworkInformation.CurrentStats = new ConnectionStats();
            _dongle.NetworkInformation.ErrorInfo = null;
            return true;
        }

        /// <summary>
        /// Called only from ConnectSync, after the helper's dial returns.
        /// </summary>
        private void OnConnectionDone(ActionStatus status)
        {
            if (status != ActionStatus.Success || _dongle == null)
            {
                return;
            }

            _dongle.NetworkInformation.ConnectionState = LinkState.Connected;
            Adapter adapter = ConnectionHelper.VirtualAdapter;
            // A null adapter keeps whatever AdapterInfo was stored before.
            if (adapter != null)
            {
                _dongle.NetworkInformation.AdapterInfo = adapter;
            }
            // Routes are refreshed last, after the state and adapter have been recorded.
            if (RoutingHelper != null)
            {
                RoutingHelper.RefreshRoutes();
            }
        }

        #endregion

        #region Helper events

        /// <summary>
        /// Each call adds another pair of handlers, so subscribing the same helper twice relays
        /// every event twice; UnsubscribeHelper removes one pair.
        /// </summary>
        protected void SubscribeHelper(IConnectionHelper helper)
        {
            helper.ErrorOccured += OnHelperErrorOccured;
            helper.ConnectionStateChanged += OnHelperConnectionStateChanged;
        }

        protected void UnsubscribeHelper(IConnectionHelper helper)
        {
            helper.ErrorOccured -= OnHelperErrorOccured;
            helper.ConnectionStateChanged -= OnHelperConnectionStateChanged;
        }

        /// <summary>
        /// The error is traced as a warning, then re-raised to this connector's subscribers with
        /// the helper's own args. Copying the event into a local first keeps a subscriber removed
        /// in the meantime from causing a null call.
        /// </summary>
        private void OnHelperErrorOccured(object sender, ElementEventArgs<MobileConnectionException> e)
        {
            TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch19, e.Element);
            var handler = ErrorOccured;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnHelperConnectionStateChanged(object sender, ElementEventArgs<ConnectionStatus> e)
        {
            // The device state is updated before subscribers are told, so a handler that reads
            // NetworkInformation already sees the new state; a null element only forwards the
            // event.
            if (_dongle != null && e.Element != null)
            {
                _dongle.NetworkInformation.ConnectionState = ToLinkState(e.Element.State);
            }
            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region State mapping

        /// <summary>
        /// The state stored in a device's network information for a dashboard state.
        /// </summary>
        internal static LinkState ToLinkState(ConnectionState state)
        {
            // Both auth-id steps count as Connecting and an auth failure counts as Error; every
            // unlisted value gives Disconnected.
            switch (state)
            {
                case ConnectionState.Connected:
                    return LinkState.Connected;
                case ConnectionState.Connecting:
                case ConnectionState.AuthIdProvision:
                case ConnectionState.AuthIdRequired:
                    return LinkState.Connecting;
                case ConnectionState.Error:
                case ConnectionState.AuthFailed:
                    return LinkState.Error;
                default:
                    return LinkState.Disconnected;
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            // Passing nulls to SetInfo releases the bound device through ReleaseDongle before the
            // subclass does its own cleanup in Dispose2.
            SetInfo(null, null);
            Dispose2(true);
            // Suppressing finalization only has an effect if a subclass declares a finalizer.
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose2(bool disposing);

        #endregion
    }
}
