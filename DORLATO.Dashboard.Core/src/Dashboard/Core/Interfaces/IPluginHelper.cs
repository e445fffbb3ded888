/*
 * Host services handed to plugins: shared services and the task manager, a storage path,
 * connection and SIM information, and recent Wi-Fi and mobile statistics. Change and switch
 * notifications are plain EventHandler events with no payload. A subscriber therefore calls the
 * matching getter, such as GetMainConnectionType or GetMobileNetworkInfo, to read the new value.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;
    using DORLATO.DashBoard.Core.BusinessEntities;
    using SimGeneralInfo = DORLATO.Dashboard.Core.BusinessEntities.SimGeneralInfo;

    public interface IPluginHelper
    {
        IServices Services { get; }
        ISmsStoreService SmsStoreService { get; }
        ITaskManager TaskManager { get; }

        string GetStoragePath();

        MainConnectionType GetMainConnectionType();

        /// <summary>
        /// Gets the mobile network information
        /// </summary>
        MobileNetworkInformation GetMobileNetworkInfo();

        SimGeneralInfo GetSimInfo();

        /// <summary>
        /// Wi-Fi and mobile each have a latest and a big-latest statistics getter, four getters in
        /// all, each returning ConnectionStats.
        /// </summary>
        ConnectionStats GetLatestWifiStats();

        ConnectionStats GetLatestBigWifiStats();

        ConnectionStats GetLatestMobileStats();

        ConnectionStats GetLatestBigMobileStats();

        event System.EventHandler MainConnectionChanged;

        event System.EventHandler RegistrationStateChanged;

        event System.EventHandler AccessTechnologyChanged;

        event System.EventHandler MobileSwitchAccepted;

        event System.EventHandler MobileSwitchRefused;

        event System.EventHandler WifiSwitchAccepted;

        event System.EventHandler WifiSwitchRefused;

        // Interface to use flasher plugins - flasher service
        FlashInfo GetFlashInfo(object instance);

        /// <summary>
        /// The flasher members match IFlasherService's instance-taking members signature for
        /// signature, including int error codes where IFlasherHandler.SetError takes
        /// FlashKnownError.
        /// </summary>
        FlashHandlerState GetFlashHandlerState(object instance);
        
        bool SetState(object instance, FlashState state);

        bool SetError(object instance, int code, string message);

        bool ReportProgress(object instance, int value, int maximum);

        void SetPasswordRules(object instance, int minLength, int maxLength, string inputPattern, string valuePattern);

        string AskPassword(object instance);
    }
}
