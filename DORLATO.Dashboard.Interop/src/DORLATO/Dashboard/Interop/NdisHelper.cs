/*
 * Forwards device properties, settings and capability flags to an INdisApiHelper, and fills the
 * connection base's abstract hooks with the same calls. Each dial or hang-up is first recorded
 * with the base as requested or not, and native error codes become error info through the API
 * itself. The synchronous variants start the asynchronous operation, then poll the state and sleep
 * for the API's check interval between reads. The helper owns the API object: it subscribes to the
 * API's state event on construction, and it unsubscribes and disposes the API on disposal.
 */
using System;
using System.Threading;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using DeviceInfo = DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// The connection helper of an NDIS device (HelpersFactory.CreateNdisHelper): it dials, hangs
    /// up and reads the state through the device plug-in's INdisApiHelper, and reports its state
    /// changes and errors as the dial-up helper does.
    /// </summary>
    internal sealed class NdisHelper : ConnectionServiceBase, INdisHelper
    {
        private readonly INdisApiHelper _api;

        public NdisHelper(INdisApiHelper api)
        {
            _api = api;
            _api.ConnectionStateChanged += OnApiConnectionStateChanged;
        }

        public override string FriendlyName
        {
            get { return "Ndis"; }
        }

        public DeviceInfo DeviceInfo
        {
            get { return _api.Device; }
            set { _api.Device = value; }
        }

        public RasProperties ConnectionProperties
        {
            get { return _api.ConnectionProperties; }
            set { _api.ConnectionProperties = value; }
        }

        public IRoutingHelper RoutingHelper { get; set; }

        public override Adapter VirtualAdapter
        {
            get { return _api.VirtualAdapter; }
        }

        public override bool CanInteractWithUser
        {
            get { return _api.CanInteractWithUser; }
            set { _api.CanInteractWithUser = value; }
        }

        public override bool CanConnectOnError
        {
            get { return _api.CanConnectOnError; }
        }

        public override bool CanDisconnectOnError
        {
            get { return _api.CanDisconnectOnError; }
        }

        public override bool SupportsAutoConnect
        {
            get { return _api.SupportsAutoConnect; }
        }

        public override bool SupportsMobileDataSwitch
        {
            get { return _api.SupportsMobileDataSwitch; }
        }

        public override bool IsAutoConnect()
        {
            return _api.IsAutoConnect();
        }

        public override ActionStatus ChangeAutoConnect(bool value)
        {
            return _api.ChangeAutoConnect(value);
        }

        public override bool IsMobileDataSwitchActivated()
        {
            return _api.IsMobileDataSwitchActivated();
        }

        public override ActionStatus ChangeMobileDataSwitch(bool value)
        {
            return _api.ChangeMobileDataSwitch(value);
        }

        public override Uri GetConfigurationUri()
        {
            return _api.GetConfigurationUri();
        }

        /// <summary>
        /// The request is recorded with the base before dialing, and the dial's error code goes to
        /// ReportError whatever status comes back.
        /// </summary>
        public override ActionStatus ConnectAsync()
        {
            uint errorCode;
            SetConnectionRequested(true);
            ActionStatus status = _api.ConnectAsync(out errorCode);
            ReportError(errorCode);
            return status;
        }

        /// <summary>
        /// Dials, then reads the state at the device's check interval until the link is up or
        /// down.
        /// </summary>
        public override ActionStatus ConnectSync()
        {
            // Only Connecting keeps the loop going, with no deadline; Unknown, Disconnected or any
            // other state ends it as Failed. Example: Connecting, Connecting, Connected sleeps
            // twice and returns Successful.
            ActionStatus status = ConnectAsync();
            if (status != ActionStatus.Successful)
            {
                return status;
            }
            ConnectionErrorInfo errorInfo;
            ConnectionState state;
            while ((state = GetConnectionState(out errorInfo)) == ConnectionState.Connecting)
            {
                Thread.Sleep(_api.MinimalNetworkCheckInterval);
            }
            return state == ConnectionState.Connected ? ActionStatus.Successful : ActionStatus.Failed;
        }

        public override ActionStatus DisconnectSync(TimeSpan timeout)
        {
            uint errorCode;
            SetConnectionRequested(false);
            ActionStatus status = _api.DisconnectAsync(out errorCode);
            ReportError(errorCode);
            if (status != ActionStatus.Successful)
            {
                return status;
            }
            // The deadline is taken after the hang-up request and in UTC, so daylight-saving
            // shifts do not move it. The state is read before each deadline check, so a zero
            // timeout still reads once. Example: a 5 s timeout with a 1 s interval gives roughly
            // six reads before Failed.
            DateTime end = DateTime.UtcNow + timeout;
            ConnectionErrorInfo errorInfo;
            while (GetConnectionState(out errorInfo) != ConnectionState.Disconnected)
            {
                if (DateTime.UtcNow >= end)
                {
                    // Returning Failed leaves the hang-up request in place, so the device may
                    // still finish disconnecting later.
                    return ActionStatus.Failed;
                }
                Thread.Sleep(_api.MinimalNetworkCheckInterval);
            }
            return ActionStatus.Successful;
        }

        public override ConnectionStats GetStats()
        {
            // Returns null without calling the API when the device reports no statistics support,
            // so callers must handle null.
            return _api.SupportsStats ? _api.GetStats() : null;
        }

        public override ConnectionState GetConnectionState(out ConnectionErrorInfo connectionErrorInfo)
        {
            uint errorCode;
            ConnectionState state = _api.GetConnectionState(out errorCode);
            // The state and its error info come from one API call, so they describe the same
            // moment.
            connectionErrorInfo = GetErrorInfo(errorCode);
            return state;
        }

        protected override MobileConnectionException CreateConnectionException(ConnectionErrorInfo errorInfo)
        {
            return new MobileConnectionException(MobileConnectionType.Ndis, errorInfo.Code, errorInfo.Message);
        }

        protected override ConnectionErrorInfo CreateErrorInfo(uint errorCode)
        {
            return _api.GetErrorInfo(errorCode);
        }

        /// <summary>
        /// NDIS devices have no dial handle here: the handle is neither read nor changed, and
        /// polling is a plain state read.
        /// </summary>
        protected override ConnectionState PollConnectionState(ref IntPtr handle, out ConnectionErrorInfo errorInfo)
        {
            return GetConnectionState(out errorInfo);
        }

        protected override ActionStatus DisconnectHandle(IntPtr handle)
        {
            uint errorCode;
            // The handle is ignored and the error code is dropped, whereas DisconnectSync reports
            // it.
            return _api.DisconnectAsync(out errorCode);
        }

        protected override void OnStarted()
        {
            // The API starts before the base's start logic runs, and it stops before the base's
            // stop logic runs.
            _api.Start();
            base.OnStarted();
        }

        protected override void OnStopped()
        {
            _api.Stop();
            base.OnStopped();
        }

        /// <summary>
        /// The device's own state change is read again here, so that the error of its last
        /// operation goes with it.
        /// </summary>
        private void OnApiConnectionStateChanged(object sender, ElementEventArgs<ConnectionStatus> e)
        {
            // Unknown is passed as the state, with null as the second argument; the device's
            // exception goes along only if it is a MobileConnectionException, and otherwise null
            // goes.
            OnConnectionStateChanged(ConnectionState.Unknown, null, e.Element.Exception as MobileConnectionException);
        }

        protected override void Dispose2(bool disposing)
        {
            // Managed cleanup runs only when disposing; unsubscribing first means no event from
            // the disposed API reaches this helper.
            if (disposing)
            {
                _api.ConnectionStateChanged -= OnApiConnectionStateChanged;
                _api.Dispose();
            }
        }
    }
}
