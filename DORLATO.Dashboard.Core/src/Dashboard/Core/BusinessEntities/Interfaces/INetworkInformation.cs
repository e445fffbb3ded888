/*
 * Read surface for a network: a settable display name and its signal quality.
 */
namespace DORLATO.DashBoard.Core.BusinessEntities.Interfaces
{
    public interface INetworkInformation
    {
        string Name { get; set; }

        SignalStrength SignalQuality { get; }
    }
}
