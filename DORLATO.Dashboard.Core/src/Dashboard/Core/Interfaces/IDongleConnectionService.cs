/*
 * Dongle connection service combining IService and IConnectionHelper. It holds the composite
 * device, RAS properties, connection type, and routing and operator services. SetInfo sets the
 * device, and UpdateConnectionStatus returns a ConnectionStatus.
 */
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IDongleConnectionService : IService, IConnectionHelper
    {
        CompositeDevice Dongle { get; }

        RasProperties ConnectionProperties { get; set; }

        MobileConnectionType ConnectionType { get; }

        bool RaiseConnectionErrors { get; set; }

        IRoutingHelper RoutingHelper { get; set; }

        IOperatorConfigurationService OperatorService { get; set; }

        void SetInfo(CompositeDevice compositeDevice, DeviceInfo device);
        ConnectionStatus UpdateConnectionStatus();
    }
}
