/*
 * Gives plugins read access to host state: the task manager, a storage path, main connection type,
 * mobile network and SIM info, and latest connection statistics, plus events for connection,
 * registration and switch decisions.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{    
    public interface IPluginHelper
    {

        ITaskManager TaskManager { get; }

        // Services functions
        String GetStoragePath();

        // Devices functions
        MainConnectionType GetMainConnectionType();
       
        // 3G functions
        RasNetworkInformation GetMobileNetworkInfo();
        SimGeneralInfo GetSimInfo();

        // 3G usage
        ConnectionStats GetLatestWifiStats();
        ConnectionStats GetLatestBigWifiStats();
        ConnectionStats GetLatestMobileStats();
        ConnectionStats GetLatestBigMobileStats();


        // Events
        event EventHandler MainConnectionChanged;
        event EventHandler RegistrationStateChanged;
        event EventHandler AccessTechnologyChanged;
        /// <summary>
        /// Accepted and refused events come in pairs, one pair for a switch to mobile and one for a
        /// switch to Wifi.
        /// </summary>
        event EventHandler MobileSwitchAccepted;
        event EventHandler MobileSwitchRefused;
        event EventHandler WifiSwitchAccepted;
        event EventHandler WifiSwitchRefused;
    }
}
