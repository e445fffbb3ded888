using System;
using MbnApi;
using DORLATO.Dashboard.Core;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Core.BusinessEntities;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Plugins.Mobile;
using DORLATO.Dashboard.Plugins.Mobile.Broadband.Properties;

namespace Broadband.Connectivity
{
    /// <summary>
    /// Handles all the Windows Mobile Network interface network operations.
    /// </summary>
    internal sealed class BroadbandService : MinimalService, INdisApiHelper, IService, IDisposable
    {
        #region Fields

        private MobileBroadbandManager connectionManager;

        #region INdisApiHelper

        private DeviceInfo device;

        private Adapter wlmAdapter;

        private RasProperties connectionProperties;

        private bool canInteractWithUser;

        #endregion

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BroadbandService" /> class.
        /// </summary>
        public BroadbandService()
            : base()
        {
            // The connection manager is shared; this service only subscribes to it and switches
            // which interface it loads.
            this.ConnectionManager = ModemServiceBase.GetSingleton();
            // Subscribed in the constructor and unsubscribed only on Dispose, so suspended
            // services still receive events.
            this.AttachServiceEvents();
        }

        /// <summary>
        /// Gets the friendly name of the service.
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                return GlobalResources.MobileBroadbandConnectionFriendlyName;
            }
        }

        protected MobileBroadbandManager ConnectionManager
        {
            get
            {
                return this.connectionManager;
            }
            private set
            {
                this.connectionManager = value;
            }
        }

        /// <summary>
        /// Gets or sets NDIS API device info.
        /// </summary>
        /// <value>The NDIS API device info.</value>
        public DeviceInfo Device
        {
            get
            {
                return this.device;
            }
            set
            {
                this.device = value;
            }
        }

        /// <summary>
        /// Gets the physical adapter used for "interactive" access.
        /// </summary>
        /// <returns>The physical adapter.</returns>
        public Adapter GetAdapter()
        {
            return this.wlmAdapter;
        }

        /// <summary>
        /// Sets the physical adapter used for "interactive" access.
        /// </summary>
        /// <param name="adapter">The physical adapter.</param>
        public void SetAdapter(Adapter adapter)
        {
            this.wlmAdapter = adapter;
        }

        /// <summary>
        /// Gets the virtual adapter used for "passive" access.
        /// </summary>
        /// <value>The virtual adapter.</value>
        public Adapter VirtualAdapter
        {
            get
            {
                // Not used for mobile broadband.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the connection properties.
        /// </summary>
        /// <value>The connection properties.</value>
        public RasProperties ConnectionProperties
        {
            get
            {
                return this.connectionProperties;
            }
            set
            {
                this.connectionProperties = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this plugin supports stats.
        /// </summary>
        /// <value><c>true</c> if [supports stats]; otherwise, <c>false</c>.</value>
        public bool SupportsStats
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [supports auto connect].
        /// </summary>
        /// <value><c>true</c> if [supports auto connect]; otherwise, <c>false</c>.</value>
        public bool SupportsAutoConnect
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [supports mobile data switch].
        /// </summary>
        /// <value><c>true</c> if [supports mobile data switch]; otherwise, <c>false</c>.</value>
        public bool SupportsMobileDataSwitch
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets whether this plugin is allowed to (or can) interact with user.
        /// </summary>
        /// <value>true if plugin can interact with user.</value>
        public bool CanInteractWithUser
        {
            get
            {
                return this.canInteractWithUser;
            }
            set
            {
                this.canInteractWithUser = value;
            }
        }

        public bool CanConnectOnError
        {
            get
            {
                return GlobalSettings.Default.CanConnectOnError;
            }
        }

        public bool CanDisconnectOnError
        {
            get
            {
                return GlobalSettings.Default.CanDisconnectOnError;
            }
        }

        public TimeSpan MinimalNetworkCheckInterval
        {
            get
            {
                return GlobalSettings.Default.MinimalNetworkCheckInterval;
            }
        }

        #region IConnectionEventsProvider Members

        /// <summary>
        /// Occurs when the State changes.
        /// </summary>
        public event EventHandler<ElementEventArgs<ConnectionStatus>> ConnectionStateChanged;

        #endregion

        #region IDisposable

        /// <summary>
        /// Finalizer for <see cref="BroadbandService" /> class.
        /// </summary>
        ~BroadbandService()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling ReleaseResources(false) is optimal in terms of
            // readability and maintainability.
            this.ReleaseResources(false);
        }

        /// <summary>
        /// Attaches configuration events.
        /// </summary>
        private void AttachServiceEvents()
        {
            // State change events carry a status; the other three (packet service state, interface
            // availability, radio state) only signal, and the state is re-read in NotifyStateChange.
            this.ConnectionManager.AddConnectionStatusHandler(this.OnConnectionStateChanged);
            this.ConnectionManager.AddStateChangedHandler(this.OnConnectionChanged);
            this.ConnectionManager.AddConnectionStatusHandler(new EventHandler(this.OnConnectionChanged));
            this.ConnectionManager.AddStatusHandler(this.OnConnectionChanged);
        }

        /// <summary>
        /// Detaches configuration events.
        /// </summary>
        private void DetachServiceEvents()
        {
            // Must mirror AttachServiceEvents exactly, or the shared manager keeps this instance
            // alive.
            this.ConnectionManager.RemoveConnectionStatusHandler(this.OnConnectionStateChanged);
            this.ConnectionManager.RemoveStateChangedHandler(this.OnConnectionChanged);
            this.ConnectionManager.RemoveConnectionStatusHandler(new EventHandler(this.OnConnectionChanged));
            this.ConnectionManager.RemoveStatusHandler(this.OnConnectionChanged);
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        protected override void OnStarted()
        {
            // The interface is loaded before the base start so the manager is bound when the
            // service is reported running.
            this.LoadConnectionManager();
            base.OnStarted();
        }

        /// <summary>
        /// Called when this service is suspended.
        /// </summary>
        protected override void OnSuspended()
        {
            this.UnloadConnectionManager();
            base.OnSuspended();
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        protected override void OnStopped()
        {
            this.UnloadConnectionManager();
            base.OnStopped();
        }

        /// <summary>
        /// Loads the connection manager for the interface of the current adapter.
        /// </summary>
        private void LoadConnectionManager()
        {
            // With no adapter set, an empty id is loaded, which is the same value
            // UnloadConnectionManager uses.
            string interfaceId = string.Empty;
            if (this.GetAdapter() != null)
            {
                interfaceId = this.GetAdapter().InterfaceId;
            }
            this.ConnectionManager.SelectInterface(interfaceId);
        }

        /// <summary>
        /// Releases the interface used by the connection manager.
        /// </summary>
        private void UnloadConnectionManager()
        {
            // Loading the empty id is how the interface is released.
            this.ConnectionManager.SelectInterface(string.Empty);
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            this.ReleaseResources(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; <c>false</c> to releases only unmanaged resources.</param>
        protected void ReleaseResources(bool disposing)
        {
            // Event detaching touches the managed shared manager, so it runs only on Dispose,
            // never from the finalizer.
            if (disposing)
            {
                DetachServiceEvents();
            }
        }

        #endregion

        /// <summary>
        /// Gets the configuration URI.
        /// </summary>
        public System.Uri GetConfigurationUri()
        {
            return null;
        }

        #region IConnection implementation

        /// <summary>
        /// Gets the state of the connection.
        /// </summary>
        /// <param name="activationError">The activation error.</param>
        /// <returns></returns>
        public ConnectionState GetConnectionState(out uint activationError)
        {
            return this.ConnectionManager.GetConnectionState(out activationError);
        }

        /// <summary>
        /// Connects asynchronously.
        /// </summary>
        /// <param name="activationError">The activation error.</param>
        /// <returns></returns>
        public ActionStatus ConnectAsync(out uint activationError)
        {
            // Uses the current ConnectionProperties; set them before calling.
            MBNProfile profile = ConnectionHelpers.ToProfile(this.ConnectionProperties);
            activationError = this.ConnectionManager.Connect(profile);
            // Any non-zero code from the manager is a failure and is returned to the caller
            // through activationError.
            if (activationError != 0)
            {
                return ActionStatus.Failure;
            }
            return ActionStatus.Success;
        }

        /// <summary>
        /// Disconnects asynchronously.
        /// </summary>
        /// <param name="activationError">The activation error.</param>
        /// <returns></returns>
        public ActionStatus DisconnectAsync(out uint activationError)
        {
            activationError = this.ConnectionManager.Disconnect();
            if (activationError != 0)
            {
                return ActionStatus.Failure;
            }
            return ActionStatus.Success;
        }

        /// <summary>
        /// Aborts the connection.
        /// </summary>
        /// <param name="activationError">The activation error.</param>
        /// <returns></returns>
        public ActionStatus AbortConnect(out uint activationError)
        {
            // Aborting is the same call as disconnecting.
            activationError = this.ConnectionManager.Disconnect();
            if (activationError != 0)
            {
                return ActionStatus.Failure;
            }
            return ActionStatus.Success;
        }

        /// <summary>
        /// Gets current active connection stats.
        /// </summary>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public ConnectionStats GetStats()
        {
            // Mobile Broadband does not support stats retieval.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Indicates whether the connection should be restarted when the media state changes.
        /// </summary>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public bool IsAutoConnect()
        {
            // Mobile Broadband does not support AutoConnect.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Indicates whether the connection should be restarted when the media state changes.
        /// </summary>
        /// <param name="autoConnect">If set to <c>true</c> the connection manager will try to restart the connection (if not already clicking).</param>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public ActionStatus ChangeAutoConnect(bool autoConnect)
        {
            // Mobile Broadband does not support AutoConnect.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Indicates whether mobile data switch is activated.
        /// </summary>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public bool IsMobileDataSwitchActivated()
        {
            // Mobile Broadband does not support mobile data switch
            throw new NotSupportedException();
        }

        /// <summary>
        /// Changes mobile data switch.
        /// </summary>
        /// <param name="activated">if set to <c>true</c> activate mobile data switch.</param>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public ActionStatus ChangeMobileDataSwitch(bool activated)
        {
            // Mobile Broadband does not support mobile data switch
            throw new NotSupportedException();
        }

        #endregion

        #region Event handlers

            private void OnConnectionStateChanged(
                object senderObject,
                ElementEventArgs<ConnectionStatus> eventArgs)
            {
                if (this.ConnectionStateChanged != null)
                {
                    this.ConnectionStateChanged(this, eventArgs);
                }
            }

            private void OnConnectionChanged(
                object senderObject,
                EventArgs eventArgs)
            {
                // Connected, disconnected and failed signals carry no status, so the current state
                // is read fresh from the manager.
                this.NotifyStateChange();
            }

            private void NotifyStateChange()
            {
                // The state is only queried when someone subscribes.
                if (this.ConnectionStateChanged != null)
                {
                    uint activationError;
                    ConnectionState state = this.ConnectionManager.GetConnectionState(out activationError);

                    // Map the ConnectionStatus class to our internal structure
                    ConnectionErrorInfo errorInfo = this.GetErrorInfo(activationError);
                    ConnectionStatus status = new ConnectionStatus(ConnectionStatus.FromLinkState(state))
                    {
                        ErrorInfo = errorInfo
                    };
                    this.ConnectionStateChanged(this, new ElementEventArgs<ConnectionStatus>(status));
                }
        }

        #endregion Event handlers

        /// <summary>
        /// Gets the error info.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <returns></returns>
        public ConnectionErrorInfo GetErrorInfo(uint errorCode)
        {
            return ConnectionHelpers.ToConnectionErrorInfo(errorCode);
        }
    }
}
