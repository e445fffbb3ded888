/*
 * Refreshable view of mobile network state for one dongle. The dongle, SIM helper, task manager
 * and current connector are all set from outside. Two flags control automatic refresh and whether
 * the connection state may be updated. Five change events each carry the same
 * MobileNetworkInformation payload type, so a handler can read the full information whichever
 * event fires.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;
    using BusinessEntities;

    using EventArguments;
    using DORLATO.DashBoard.Core.EventArguments;

    public interface IMobileNetworkInfoService : IService
    {
        bool AutoRefresh { get; set; }
        CompositeDevice Dongle { get; set; }
        bool CanUpdateConnectionState { get; set; }
        ISimHelper SimHelper { get; set; }
        ITaskManager TaskManager { get; set; }
        /// <summary>
        /// Uses the same IDongleConnectionService type as IDongleService.CurrentConnector.
        /// </summary>
        IDongleConnectionService CurrentConnector { get; set; }

        void Initialize();
        void Refresh();

        event EventHandler<ElementEventArgs<MobileNetworkInformation>> RegistrationStateChanged;
        event EventHandler<ElementEventArgs<MobileNetworkInformation>> AccessTechnologyChanged;
        event EventHandler<ElementEventArgs<MobileNetworkInformation>> LocationAreaCodeChanged;
        event EventHandler<ElementEventArgs<MobileNetworkInformation>> CellInfoChanged;
        event EventHandler<ElementEventArgs<MobileNetworkInformation>> AbroadChanged;
    }
}
