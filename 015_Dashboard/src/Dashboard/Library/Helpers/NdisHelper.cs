using System;
using System.Threading;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.EventArguments;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;

namespace DORLATO.Dashboard.Library.Helpers
{
    /// <summary>
    /// The NDIS connection of a device, through the INdisApiHelper that its plug-in provides: the
    /// asynchronous calls go to the plug-in as they are; a synchronous connect or disconnect
    /// waits, reading the link state at the plug-in's minimal network check interval, until the
    /// link gets there, fails, or the time runs out.
    /// </summary>
    public sealed class NdisHelper : MinimalService, INdisHelper
    {
        private readonly INdisApiHelper _api;
        private readonly Guid _connectionId = Guid.NewGuid();

        public NdisHelper(INdisApiHelper api)
        {
            _api = api;
            _api.ConnectionStateChanged += OnApiConnectionStateChanged;
        }

        public event EventHandler<ElementEventArgs<MobileConnectionException>> ErrorOccured;

        public event EventHandler<ElementEventArgs<ConnectionStatus>> ConnectionStateChanged;

        public override string FriendlyName
        {
            get { return "NDIS " + _api.FriendlyName; }
        }

        public DeviceInfo DeviceInfo { get; set; }

        public RasProperties ConnectionProperties
        {
            get { return _api.ConnectionProperties; }
            set { _api.ConnectionProperties = value; }
        }

        public IRoutingHelper RoutingHelper { get; set; }

        public Guid ConnectionId
        {
            get { return _connectionId; }
        }

        public Adapter VirtualAdapter
        {
            get { return _api.VirtualAdapter; }
        }

        public bool CanInteractWithUser
        {
            get { return _api.CanInteractWithUser; }
            set { _api.CanInteractWithUser = value; }
        }

        public bool CanConnectOnError
        {
            get { return _api.CanConnectOnError; }
        }

        public bool CanDisconnectOnError
        {
            get { return _api.CanDisconnectOnError; }
        }

        public bool SupportsAutoConnect
        {
            get { return _api.SupportsAutoConnect; }
        }

        public bool SupportsMobileDataSwitch
        {
            get { return _api.SupportsMobileDataSwitch; }
        }

        public bool IsAutoConnect()
        {
            return _api.IsAutoConnect();
        }

        public ActionStatus ChangeAutoConnect(bool value)
        {
            return _api.ChangeAutoConnect(value);
        }

        public bool IsMobileDataSwitchActivated()
        {
            return _api.IsMobileDataSwitchActivated();
        }

        public ActionStatus ChangeMobileDataSwitch(bool value)
        {
            return _api.ChangeMobileDataSwitch(value);
        }

        public Uri GetConfigurationUri()
        {
            return _api.GetConfigurationUri();
        }

        /// <summary>
        /// Starts the connection; an error code of the device is raised as ErrorOccured.
        /// </summary>
        public ActionStatus ConnectAsync()
        {
            uint errorCode;
            ActionStatus status = _api.ConnectAsync(out errorCode);
            RaiseError(errorCode);
            return status;
        }

        public ActionStatus ConnectSync()
        {
            ActionStatus status = ConnectAsync();
            return status == ActionStatus.Success ? WaitFor(ConnectionState.Connected, DongleSettings.Default.ConnectionTimeout) : status;
        }

        public ActionStatus DisconnectSync(TimeSpan timeout)
        {
            uint errorCode;
            ActionStatus status = _api.DisconnectAsync(out errorCode);
            RaiseError(errorCode);
            return status == ActionStatus.Success ? WaitFor(ConnectionState.Disconnected, timeout) : status;
        }

        public ConnectionStats GetStats()
        {
            return _api.SupportsStats ? _api.GetStats() : ConnectionStats.Empty;
        }

        public ConnectionState GetConnectionState(out ConnectionErrorInfo connectionErrorInfo)
        {
            uint errorCode;
            ConnectionState state = _api.GetConnectionState(out errorCode);
            connectionErrorInfo = _api.GetErrorInfo(errorCode);
            return state;
        }

        /// <summary>
        /// Success once the link is in the state, Failure when the device reports an error first,
        /// Timeout when the time runs out.
        /// </summary>
        private ActionStatus WaitFor(ConnectionState target, TimeSpan timeout)
        {
            DateTime limit = DateTime.UtcNow + timeout;
            while (true)
            {
                ConnectionErrorInfo errorInfo;
                ConnectionState state = GetConnectionState(out errorInfo);
                if (state == target)
                {
                    return ActionStatus.Success;
                }
                if (state == ConnectionState.Error)
                {
                    RaiseError(errorInfo == null ? 0 : errorInfo.Code);
                    return ActionStatus.Failure;
                }
                if (DateTime.UtcNow >= limit)
                {
                    return ActionStatus.Timeout;
                }
                Thread.Sleep(_api.MinimalNetworkCheckInterval);
            }
        }

        private void RaiseError(uint errorCode)
        {
            var handler = ErrorOccured;
            if (errorCode == 0 || handler == null)
            {
                return;
            }
            ConnectionErrorInfo errorInfo = _api.GetErrorInfo(errorCode);
            var exception = new MobileConnectionException(MobileConnectionType.Ndis, errorCode, errorInfo == null ? null : errorInfo.Message);
            handler(this, new ElementEventArgs<MobileConnectionException>(exception));
        }

        private void OnApiConnectionStateChanged(object sender, ElementEventArgs<ConnectionStatus> e)
        {
            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void OnStarted()
        {
            _api.Start();
            base.OnStarted();
        }

        protected override void OnSuspended()
        {
            _api.Suspend();
            base.OnSuspended();
        }

        protected override void OnStopped()
        {
            _api.Stop();
            base.OnStopped();
        }

        public void Dispose()
        {
            _api.ConnectionStateChanged -= OnApiConnectionStateChanged;
            _api.Dispose();
        }
    }
}
