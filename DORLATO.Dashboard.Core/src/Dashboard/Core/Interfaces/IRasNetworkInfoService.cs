/*
 * Service that reads mobile network information for the assigned device through the SIM helper,
 * with Initialize and Refresh calls and events carrying RasNetworkInformation when registration
 * state or access technology change.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities;
using CompositeDevice = DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IRasNetworkInfoService : IService
    {
        CompositeDevice DeviceInfo { get; set; }

        ISimHelper SimHelper { get; set; }

        void Initialize();

        void Refresh();

        event EventHandler<ElementEventArgs<RasNetworkInformation>> RegistrationStateChanged;

        event EventHandler<ElementEventArgs<RasNetworkInformation>> AccessTechnologyChanged;
    }
}
