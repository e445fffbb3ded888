using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Contract for the wireless-network service, covering saved profiles, connections, network
    /// lists and change events.
    /// </summary>
    public interface IWifiService : IService
    {
        /// <summary>
        /// Operator configuration service available to the wifi service.
        /// </summary>
        IOperatorConfigurationService OperatorService
        {
            get;
        }

        /// <summary>
        /// Helper object the service exposes alongside its own members.
        /// </summary>
        IWifiHelper WifiHelper
        {
            get;
        }
        /// <summary>
        /// Task manager exposed by the service.
        /// </summary>
        ITaskManager TaskManager
        {
            get;
        }

        /// <summary>
        /// The main connection
        /// </summary>
        WifiConnection MainConnection
        {
            get;
        }

        /// <summary>
        /// The list of connected interfaces
        /// </summary>
        IList<WifiConnection> ConnectedNetworks
        {
            get;
        }

        /// <summary>
        /// The list of available networks
        /// </summary>
        IList<WifiInfo> AvailableNetworks
        {
            get;
        }

        /// <summary>
        /// The list of defined network profiles
        /// </summary>
        IList<WifiProfile> Profiles
        {
            get;
        }

        /// <summary>
        /// Occurs when the service connects to a wifi profile
        /// </summary>
        event EventHandler Connected;
        /// <summary>
        ///  Occurs when a wifi interface is disconnected
        /// </summary>
        event EventHandler Disconnected;

        /// <summary>
        /// Occurs when the service refreshes wifi lists
        /// </summary>
        event EventHandler Refreshed;

        /// <summary>
        /// Initializes the wifi service
        /// </summary>
        void Initialize();

        /// <summary>
        /// Connect to a profile
        /// </summary>
        void Connect(WifiProfile profile);

        /// <summary>
        /// Disconnect from a wifi interface
        /// </summary>
        void Disconnect(Guid interfaceGuid);

        /// <summary>
        /// Creates a wifi profile
        /// </summary>
        bool CreateProfile(WifiProfile wifiProfile, string profileKey);

        /// <summary>
        /// Deletes a wifi profile
        /// </summary>
        bool DeleteProfile(WifiProfile wifiProfile);

        /// <summary>
        /// Refreshes all wifi lists
        /// </summary>
        void Refresh();
    }
}
