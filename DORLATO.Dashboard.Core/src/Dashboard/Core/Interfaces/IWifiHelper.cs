using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Wrapper class for the Windows API which
    /// allows to scan for available Wireless LAN
    /// networks and helps you to manage your connections
    /// and Wifi profiles
    /// </summary>
    public interface IWifiHelper
    {
        /// <summary>
        /// Error from the last failed Windows call, kept because the methods return only bool.
        /// </summary>
        System.ComponentModel.Win32Exception LastException { get;  }

        /// <summary>
        /// Gets the new wifi values or returns false
        /// </summary>
        /// <param name="connectedNetworks">The connected networks.</param>
        /// <param name="availableNetworks">The available networks.</param>
        /// <param name="profiles">The profiles.</param>
        /// <returns></returns>
        bool GetNewValues(out IList<WifiConnection> connectedNetworks,
                          out IList<WifiInfo> availableNetworks,
                          out IList<WifiProfile> profiles);

        /// <summary>
        /// Connect using specified profile.
        /// This method will create the specified profile if
        /// not existing.
        /// </summary>
        bool Connect(WifiProfile wifiProfile);

        /// <summary>
        /// Disconnects the wireless interface with this GUID.
        /// </summary>
        bool Disconnect(Guid interfaceGuid);

        /// <summary>
        /// profileKey is the network key; position sets the profile's place in the preference
        /// order, or leaves the default when null.
        /// </summary>
        bool CreateProfile(WifiProfile wifiProfile, String profileKey, int? position);

        bool DeleteProfile(WifiProfile wifiProfile);

        event EventHandler Notification;

        event EventHandler WifiStateChanged;

        /// <summary>
        /// False when the wireless service is not running, in which case calls fail.
        /// </summary>
        bool IsServiceReady { get; }

        string ServiceName { get; }

        bool IsInstalled();
    }
}
