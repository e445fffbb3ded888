/*
 * Service listing network adapters: RAS, Wi-Fi and NDIS accessors, a thread-safe map of all
 * adapters keyed by int, lookup by device and optional name, and change events for addresses and
 * routes.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.BusinessEntities;
using DeviceInfo = DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAdaptersHelper : IService
    {
        event EventHandler AddressChanged;
        event EventHandler RoutesChanged;

        void RefreshAdapters();

        Adapter RasAdapter { get; }

        Adapter WifiAdapter { get; }

        Adapter NdisAdapter { get; }

        IThreadSafeDictionary<int, Adapter> AllAdapters { get; }

        Adapter FindAdapter(DeviceInfo device, string adapterName = null);
    }
}
