/*
 * Returns three lists of strings: modem devices, interactive ports and NDIS devices.
 */
using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IPortsHelper
    {
        IList<string> GetModemDevices();

        IList<string> GetInteractivePorts();

        IList<string> GetNdisDevices();
    }
}
