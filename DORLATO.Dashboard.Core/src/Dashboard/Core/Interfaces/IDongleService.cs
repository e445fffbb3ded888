namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;
    using BusinessEntities;
    using EventArguments;
    using DORLATO.DashBoard.Core.EventArguments;

    public interface IDongleService : IRefreshService, IConnectionEvents<CompositeDevice>
    {
        /// <summary>
        /// Tells whether an NDIS connector is available; AllowNdis decides whether it may be used.
        /// </summary>
        bool SupportsNdis { get; }

        /// <summary>
        /// Flags that will allow to use the NDIS connection service if present.
        /// </summary>
        /// <remarks>
        /// If null, the EnableNdis service parameter will be used.
        /// </remarks>
        bool? AllowNdis { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether exceptions should be thrown from connection operations.
        /// </summary>
        bool RaiseExceptions { get; set; }

        /// <summary>
        /// Gets the timeout for connection and disconnection operations.
        /// </summary>
        ChecksTimeout ConnectionTimeout { get; }

        /// <summary>
        /// Gets the dongle that is currently managed.
        /// </summary>
        CompositeDevice CurrentDongle { get; }

        /// <summary>
        /// Gets a value indicating whether the sim is present and not ciphered.
        /// </summary>
        bool IsSimReady { get; }

        /// <summary>
        /// Gets or sets the currently used connector service.
        /// </summary>
        IDongleConnectionService CurrentConnector { get; set; }

        /// <summary>
        /// Gets the connection services that can be used to connect the dongle.
        /// </summary>
        IThreadSafeList<IDongleConnectionService> ConnectionServices { get; }

        IOperatorConfigurationService OperatorService { get; }

        /// <summary>
        /// Gets or sets the service used to track sim presence and cipher state.
        /// </summary>
        ISimService SimService { get; set; }

        IRoutingHelper RoutingHelper { get; }

        IDevicesService DevicesService { get; set;  }

        ITaskManager TaskManager { get; set; }

        /// <summary>
        /// Raised before CurrentDongle is replaced; CurrentDongleChanged follows once the change is
        /// done.
        /// </summary>
        event EventHandler<ElementEventArgs<CompositeDevice>> CurrentDongleChanging;

        event EventHandler<ElementEventArgs<CompositeDevice>> CurrentDongleChanged;

        event EventHandler<ElementEventArgs<ConnectionState>> ConnectionStateChanged;

        /// <summary>
        /// Raised when device reloads happen more often than the overflow limit allows.
        /// </summary>
        event EventHandler DeviceReloadOverflow;

        event EventHandler<ElementEventArgs<Exceptions.MobileConnectionException>> ConnectionErrorOccured;

        /// <summary>
        /// Raised when the selected profile has no access point name to connect with.
        /// </summary>
        event EventHandler EmptyAccessPointName;

        /// <summary>
        /// Carries the access point name that IsUnallowedApn rejected.
        /// </summary>
        event EventHandler<ElementEventArgs<string>> UnallowedAccessPointName;

        event EventHandler<ElementEventArgs<bool>> ActivatingWifiAccessMode;

        void Initialize();

        /// <summary>
        /// Sets the device that should be managed.
        /// </summary>
        /// <param name="device">The device to manage.</param>
        /// <param name="forceChange">A boolean indicating whether to change the dongle even if the given device is already the device currently managed.</param>
        void SetDongle(CompositeDevice device, bool forceChange);

        bool IsUnallowedApn(string value);

        /// <summary>
        /// Updates the connection profile from a .rasx file.
        /// </summary>
        /// <param name="rasProperties">The connection properties to update.</param>
        /// <param name="updateCredentials">A boolean indicating whether to update credentials.</param>
        void UpdateConnectionProperties(RasProperties rasProperties, bool updateCredentials);

        /// <summary>
        /// Connects the selected connection profile on the current dongle.
        /// </summary>
        /// <returns>An <see cref="ActionStatus" /> reporting whether and why the connection was aborted.</returns>
        ActionStatus ConnectSync();

        /// <summary>
        /// Starts the connection without waiting for it to finish; the returned status only reports
        /// whether the start was aborted and why.
        /// </summary>
        ActionStatus ConnectAsync();

        /// <summary>
        /// Disconnects any opened profile on the current dongle.
        /// </summary>
        /// <returns>An <see cref="ActionStatus" /> reporting whether and why the disconnection was aborted.</returns>
        ActionStatus DisconnectSync();

        /// <summary>
        /// Disconnects only when the current dongle is connected, so it can be called without
        /// checking the state first.
        /// </summary>
        ActionStatus DisconnectSyncIfConnected();

        /// <summary>
        /// Attempts a disconnection and reports the outcome as a status.
        /// </summary>
        ActionStatus TryDisconnect();

        /// <summary>
        /// Gets the connection state of the current dongle. If the connection state is unknown, the new connection state is returned.
        /// </summary>
        /// <returns>A value indicating the connection state of the current dongle.</returns>
        ConnectionState GetConnectionState();

        /// <summary>
        /// Refreshes and returns the connection status of the current dongle.
        /// </summary>
        ConnectionStatus UpdateConnectionStatus();

        /// <summary>
        /// Moves CurrentConnector on to the next entry of ConnectionServices.
        /// </summary>
        void SelectNextConnector();

        /// <summary>
        /// Gets a value indicating whether the current connection is an auto connection.
        /// </summary>
        /// <returns>true if the connection is an auto connection, otherwise false.</returns>
        bool IsAutoConnect();

        void SwitchAutoConnectMode();

        void SwitchWifiAccessActivationMode();

        bool SetWifiAccessActivationMode(bool enabled);
    }
}
