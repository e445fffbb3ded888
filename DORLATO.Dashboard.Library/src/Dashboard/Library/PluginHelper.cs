/*
 * Gives plug-ins one object through which they read the state of the connections, the SIM and the
 * mobile network, and reach the flasher. SetServices stores the services and subscribes lambdas
 * that forward selected service events as plain events, with the helper as sender and empty
 * arguments. Most getters read straight through the stored services. The SIM-related ones go
 * through GetSimService, which returns null at any missing step. The flasher methods pass the
 * plug-in's instance object through unchanged, and the flasher decides the result.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.EventArguments;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;
using Factory = DORLATO.DashBoard.Core.Factory;
using MainConnectionType = DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType;
using SimGeneralInfo = DORLATO.Dashboard.Core.BusinessEntities.SimGeneralInfo;
using SwitchType = DORLATO.Dashboard.Core.BusinessEntities.SwitchType;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// What the plug-ins see of the application: the services, the state of the connections and
    /// of the SIM, the changes of these, and the flasher. The events are relayed from the
    /// services present when SetServices is called.
    /// </summary>
    internal sealed class PluginHelper : IPluginHelper
    {
        /// <summary>
        /// Set only by SetServices, and stays null until then.
        /// </summary>
        private IServices services;

        public IServices Services
        {
            get { return services; }
        }

        /// <summary>
        /// This is null when there is no dongle service or SIM service.
        /// </summary>
        public ISmsStoreService SmsStoreService
        {
            get
            {
                ISimService simService = GetSimService();
                return simService != null ? simService.SmsStoreService : null;
            }
        }

        public ITaskManager TaskManager
        {
            get { return services != null ? services.TaskManager : null; }
        }

        public event EventHandler MainConnectionChanged;
        public event EventHandler RegistrationStateChanged;
        public event EventHandler AccessTechnologyChanged;
        public event EventHandler MobileSwitchAccepted;
        public event EventHandler MobileSwitchRefused;
        public event EventHandler WifiSwitchAccepted;
        public event EventHandler WifiSwitchRefused;

        /// <summary>
        /// Sets the services and relays their events.
        /// </summary>
        public void SetServices(IServices value)
        {
            // The field is assigned before the null check, so passing null clears the services and
            // subscribes nothing.
            services = value;
            if (value == null)
            {
                return;
            }

            if (value.MainConnectionService != null)
            {
                // The original event arguments are dropped; plug-ins get EventArgs.Empty with this
                // helper as sender.
                value.MainConnectionService.MainConnectionChanged += (sender, e) => Raise(MainConnectionChanged);
            }

            if (value.ConnectionSwitcher != null)
            {
                // SwitchType.To3G maps to the mobile event and ToWifi to the Wi-Fi event. Any
                // other type maps to null, which Raise ignores.
                value.ConnectionSwitcher.SwitchAccepted += (sender, e) => Raise(e.Element == SwitchType.To3G ? MobileSwitchAccepted : e.Element == SwitchType.ToWifi ? WifiSwitchAccepted : null);
                value.ConnectionSwitcher.SwitchRefused += (sender, e) => Raise(e.Element == SwitchType.To3G ? MobileSwitchRefused : e.Element == SwitchType.ToWifi ? WifiSwitchRefused : null);
            }

            // Reads the services field assigned just above.
            ISimService simService = GetSimService();
            if (simService != null && simService.MobileNetworkInfoService != null)
            {
                // Only registration and technology changes reach plug-ins; the LAC, cell and
                // roaming events are not relayed.
                simService.MobileNetworkInfoService.RegistrationStateChanged += (sender, e) => Raise(RegistrationStateChanged);
                simService.MobileNetworkInfoService.AccessTechnologyChanged += (sender, e) => Raise(AccessTechnologyChanged);
            }
        }

        /// <summary>
        /// The folder where the plug-ins keep their files: the local configuration folder of the
        /// user.
        /// </summary>
        public string GetStoragePath()
        {
            return Factory.Instance.LocalUserConfigurationPath;
        }

        public MainConnectionType GetMainConnectionType()
        {
            // This has no null check, so it needs SetServices with services that have a
            // MainConnectionService.
            return services.MainConnectionService.MainConnectionType;
        }

        /// <summary>
        /// The mobile network seen through the current device, or null without a device.
        /// </summary>
        public MobileNetworkInformation GetMobileNetworkInfo()
        {
            // The services must be set, although a missing dongle service only yields null.
            CompositeDevice dongle = services.DongleService != null ? services.DongleService.CurrentDongle : null;
            return dongle != null ? dongle.NetworkInformation : null;
        }

        public SimGeneralInfo GetSimInfo()
        {
            ISimService simService = GetSimService();
            // This is null when either the SIM service or its helper is missing.
            return simService != null && simService.SimHelper != null ? simService.SimHelper.CurrentInfo : null;
        }

        public ConnectionStats GetLatestWifiStats()
        {
            // Value is the latest sample, while the Big variants return HighestValue.
            return services.ConnectionStatsService.WifiStats.Value;
        }

        public ConnectionStats GetLatestBigWifiStats()
        {
            return services.ConnectionStatsService.WifiStats.HighestValue;
        }

        public ConnectionStats GetLatestMobileStats()
        {
            return services.ConnectionStatsService.MobileStats.Value;
        }

        public ConnectionStats GetLatestBigMobileStats()
        {
            return services.ConnectionStatsService.MobileStats.HighestValue;
        }

        public FlashInfo GetFlashInfo(object instance)
        {
            // The instance identifies the calling plug-in to the flasher, and the same rule
            // applies to every flasher call below.
            return services.FlasherService.GetFlashInfo(instance);
        }

        public FlashHandlerState GetFlashHandlerState(object instance)
        {
            return services.FlasherService.GetFlashHandlerState(instance);
        }

        public bool SetState(object instance, FlashState state)
        {
            return services.FlasherService.SetState(instance, state);
        }

        public bool SetError(object instance, int code, string message)
        {
            return services.FlasherService.SetError(instance, code, message);
        }

        public bool ReportProgress(object instance, int value, int maximum)
        {
            return services.FlasherService.ReportProgress(instance, value, maximum);
        }

        public void SetPasswordRules(object instance, int minLength, int maxLength, string inputPattern, string valuePattern)
        {
            services.FlasherService.SetPasswordRules(instance, minLength, maxLength, inputPattern, valuePattern);
        }

        public string AskPassword(object instance)
        {
            return services.FlasherService.AskPassword(instance);
        }

        private ISimService GetSimService()
        {
            // Walks services, then DongleService, then SimService, and stops with null at the
            // first missing link.
            return services != null && services.DongleService != null ? services.DongleService.SimService : null;
        }

        private void Raise(EventHandler handler)
        {
            // An event with no subscribers, or the null chosen for an unmapped switch type, is
            // skipped.
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
