/*
 * Combines the service, connection and disposal contracts for a dial-up entry named by EntryName.
 * It adds reading and writing of that entry's RasProperties, setting its credentials, listing
 * modem devices and asking whether an adapter should be created.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Represents the connection manager.
    /// </summary>
    public interface IRasHelper : IService, IConnectionHelper, IConnectionService, IDisposable
    {
        string EntryName { get; set; }

        bool ShouldCreateAdapter();
        bool SetConnectionProperties(RasProperties rasProperties);
        RasProperties GetConnectionProperties(string entryName);
        bool SetRasCredentials(RasProperties rasProperties);
        IList<string> GetModemDevices();
    }
}
