/*
 * Network information for an adapter of no specific kind. ConnectionType is always Generic.
 * ConnectionState is asked of the adapter on every read rather than stored. The constructor
 * rejects a null adapter and starts statistics at ConnectionStats.Empty.
 */
using System;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class GenericNetworkInformation : INetworkInformation
    {               
        public string Name { get; set; }
        public SignalStrength SignalQuality { get; set; }
        public MainConnectionType ConnectionType
        {
            get { return MainConnectionType.Generic; }
        }

        public ConnectionStats CurrentStats { get; set; }

        public DashBoard.Core.BusinessEntities.ConnectionState ConnectionState
        {
            get
            {
                // AdapterInfo cannot be null here, because the constructor rejects null and the
                // setter is private.
                return AdapterInfo.GetConnectionState();
            }
        }

        public Adapter AdapterInfo { get; private set; }
        public bool IsHighlighted { get; set; }

        public GenericNetworkInformation(Adapter adapter)
        {
            if (adapter == null)
            {
                throw new ArgumentNullException("adapter");
            }
            AdapterInfo = adapter;
            // Starting from Empty gives readers a value before any statistics arrive.
            CurrentStats = ConnectionStats.Empty;
        }

    }
}
