/*
 * Contracts for connection control. IConnectionService is the basic connect, disconnect, stats and
 * state API. IConnectionHelper adds an id, an adapter, auto-connect and mobile-data toggles, and
 * error and state events. IConnectionManager gathers the dongle, LAN, VPN, Wi-Fi and switcher
 * services and retries dongle actions.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.DashBoard.Core.Exceptions;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IConnectionHelper : IConnectionService,IDisposable
    {
        Guid ConnectionId { get; }
        Adapter VirtualAdapter { get; }
        bool CanInteractWithUser { get; set; }

        bool CanConnectOnError { get; }
        bool CanDisconnectOnError { get; }

        /// <summary>
        /// Each Supports property sits beside a getter and a changer returning ActionStatus, one
        /// pair for auto-connect and one for the mobile data switch.
        /// </summary>
        bool SupportsAutoConnect { get; }

        bool IsAutoConnect();
        ActionStatus ChangeAutoConnect(bool value);

        bool SupportsMobileDataSwitch { get; }

        bool IsMobileDataSwitchActivated();

        ActionStatus ChangeMobileDataSwitch(bool value);


        event EventHandler<ElementEventArgs<MobileConnectionException>> ErrorOccured;

        /// <summary>
        /// Carries a ConnectionStatus, whose equality looks only at its State.
        /// </summary>
        event EventHandler<ElementEventArgs<ConnectionStatus>> ConnectionStateChanged;
    }

    public interface IConnectionManager : IService, IConnectionEvents<MainConnectionType>
    {
        event EventHandler<ElementEventArgs<MultipleExceptions>> ErrorOccured;

        IConnectionSwitcherService ConnectionSwitcherService { get; set; }
        IDongleService DongleService { get; set; }
        ILanService LanService { get; set; }
        IVpnService VpnService { get; set; }
        IWifiService WifiService { get; set; }

        RetryInformations RetryInformations { get; }

        ConnectivityActionType LatestOperationType { get; }

        void Initialize();

        void AbortLastOperation();

        void ExecuteDongleActionWithRetry(ConnectivityActionType actionType, RetryParameters retryParameters);
    }

    public interface IConnectionService
    {
        Uri GetConfigurationUri();

        ActionStatus ConnectSync();

        ActionStatus ConnectAsync();
            
        ActionStatus DisconnectSync(TimeSpan timeout);

        ConnectionStats GetStats();

        /// <summary>
        /// Returns the link-level ConnectionState of the DashBoard namespace, chosen by the alias
        /// at the top of this file, not the one defined beside ConnectionStatus;
        /// ConnectionStatus.FromLinkState converts it.
        /// </summary>
        ConnectionState GetConnectionState(out ConnectionErrorInfo connectionErrorInfo);
    }
}
