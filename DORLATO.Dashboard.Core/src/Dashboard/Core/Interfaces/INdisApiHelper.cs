/*
 * Low-level NDIS connection API for one device and its virtual adapter. Connect, abort and
 * disconnect calls return an ActionStatus and report a raw uint error code through out;
 * GetErrorInfo turns such a code into ConnectionErrorInfo. Three capability flags pair with
 * optional features: statistics, auto-connect and the mobile data switch. State changes arrive as
 * ConnectionStatus events, while GetConnectionState polls a ConnectionState.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;

    using BusinessEntities;
    using EventArguments;
    using DORLATO.DashBoard.Core.BusinessEntities;
    using DORLATO.DashBoard.Core.EventArguments;
    using DeviceInfo = DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo;
    using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;

    public interface INdisApiHelper : IService, IDisposable
    {
        DeviceInfo Device { get; set; }

        /// <summary>
        /// Gets the virtual NDIS adapter
        /// </summary>
        Adapter VirtualAdapter { get; }

        RasProperties ConnectionProperties { get; set; }

        /// <summary>
        /// Read-only here, so callers can read the interval but cannot change it through this
        /// interface.
        /// </summary>
        TimeSpan MinimalNetworkCheckInterval { get; }

        bool SupportsStats { get; }

        bool SupportsAutoConnect { get; }

        bool SupportsMobileDataSwitch { get; }

        bool CanInteractWithUser { get; set; }

        bool CanConnectOnError { get; }

        bool CanDisconnectOnError { get; }

        /// <summary>
        /// The event payload is ConnectionStatus, while GetConnectionState below returns
        /// ConnectionState, the aliased type.
        /// </summary>
        event EventHandler<ElementEventArgs<ConnectionStatus>> ConnectionStateChanged;

        Uri GetConfigurationUri();

        bool IsAutoConnect();

        ActionStatus ChangeAutoConnect(bool value);

        bool IsMobileDataSwitchActivated();

        ActionStatus ChangeMobileDataSwitch(bool isActivated);

        /// <summary>
        /// The ActionStatus and the out error code come from the same call, so read the code right
        /// after the call that produced it.
        /// </summary>
        ActionStatus ConnectAsync(out uint errorCode);

        ActionStatus AbortConnect(out uint errorCode);

        ActionStatus DisconnectAsync(out uint errorCode);

        ConnectionErrorInfo GetErrorInfo(uint errorCode);

        ConnectionState GetConnectionState(out uint errorCode);

        ConnectionStats GetStats();
    }
}
