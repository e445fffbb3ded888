/*
 * Combines the service, connection helper, connection service and disposable contracts, and adds
 * settable device info, connection properties and routing helper. IHelpersFactory.CreateNdisHelper
 * builds one from an INdisApiHelper.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;
    using BusinessEntities;

    /// <summary>
    /// Main interface of connector.
    /// </summary>
    public interface INdisHelper :IService, IConnectionHelper, IConnectionService, IDisposable
    {
        DeviceInfo DeviceInfo { get; set; }

        RasProperties ConnectionProperties { get; set; }

        IRoutingHelper RoutingHelper { get; set; }  
    }
}
