/*
 * Describes one network connection by name, signal quality, connection type, statistics, state and
 * adapter; only CurrentStats and IsHighlighted have setters, and every other member is read-only.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;
    using DORLATO.DashBoard.Core.BusinessEntities;
    using SignalStrength = DORLATO.Dashboard.Core.BusinessEntities.SignalStrength;
    using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;

    public interface INetworkInformation
    {
        string Name { get; }

        /// <summary>
        /// SignalStrength and ConnectionState resolve through the using aliases above, so each
        /// one's namespace is fixed there.
        /// </summary>
        SignalStrength SignalQuality { get; }

        MainConnectionType ConnectionType { get; }

        ConnectionStats CurrentStats { get; set; }

        ConnectionState ConnectionState { get; }

        Adapter AdapterInfo { get; }

        /// <summary>
        /// Settable so the main connection service can mark the highlighted entry.
        /// </summary>
        bool IsHighlighted { get; set; }
    }
}
