/*
 * Service giving the network adapters: RAS and Wi-Fi adapters as properties, every adapter in a
 * dictionary keyed by an int, a refresh method and an event for address changes.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IAdaptersHelper : IService
    {
        void RefreshAdapters();

        event EventHandler AddressChanged;

        Adapter RasAdapter
        {
            get;
        }

        Adapter WifiAdapter
        {
            get;
        }

        IDictionary<int, Adapter> AllAdapters
        {
            get;
        }
    }
}
