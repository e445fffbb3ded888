namespace DORLATO.Dashboard.Library
{
    using System;
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.Helpers;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.Core.Library;
    using ProfileType = DORLATO.DashBoard.Core.BusinessEntities.ProfileType;
    using DORLATO.Dashboard.Library.Properties;

    /// <summary>
    /// A class which handles the user access for Wifi connection depending on Wifi profile and matching operator
    /// </summary>
    internal sealed class WifiConfigurationService : MinimalService, IWifiConfigurationService
    {
        /// <summary>
        /// Contains the current configuration object
        /// </summary>
        private IOperatorPlugins<IWifiConfiguration> wifiConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="WifiConfigurationService"/> class.
        /// </summary>
        public WifiConfigurationService()
        {
        }

        /// <summary>
        /// Gets a friendly human-readable name of the service.
        /// </summary>
        /// <value>The friendly name of the service.</value>
        public override string FriendlyName
        {
            get
            {
                return Resources.WifiConfigurationService;
            }
        }

        /// <summary>
        /// Gets the wifi configuration.
        /// </summary>
        /// <value>A <see cref="IOperatorPlugins{IWifiConfiguration}"/> instance which contains all the wifi configuration plugins</value>
        public IOperatorPlugins<IWifiConfiguration> WifiConfiguration
        {
            get
            {
                return this.wifiConfiguration;
            }
        }

        /// <summary>
        /// Set the wifi configuration.
        /// </summary>
        /// <param name="value">Wifi configuration used</param>
        public void SetConfigurationPlugins(IOperatorPlugins<IWifiConfiguration> value)
        {
            this.wifiConfiguration = value;
        }

        /// <summary>
        /// Initialize the service.
        /// </summary>
        public void Initialize()
        {
            // SetConfigurationPlugins must be called before this, because the plugins field starts
            // unset and is only assigned there.
            this.WifiConfiguration.Initialize();
        }

        /// <summary>
        /// Updates the profile.
        /// </summary>
        /// <param name="wifiProfile">The wifi profile.</param>
        public void UpdateProfile(WifiProfile wifiProfile)
        {
            // When no operator configuration is current, GetConnectionInfo returns null, so the
            // profile falls back to Public or Generic below.
            WifiConnectionInfo connectionInfo = this.GetConnectionInfo(wifiProfile);

            // The parent configuration is stored on the profile after the lookup, so that the next
            // lookup can tell whether the cached ConnectionInfo came from the same configuration.
            if (this.WifiConfiguration.Current == null)
            {
                wifiProfile.ConnectionParentInfo = null;
            }
            else
            {
                wifiProfile.ConnectionParentInfo = this.WifiConfiguration.Current.NetworksConfiguration;
            }

            // A null result also clears any connection info matched earlier, so a stale match does
            // not survive a configuration change.
            wifiProfile.ConnectionInfo = connectionInfo;
            if (connectionInfo != null)
            {
                wifiProfile.ProfileType = connectionInfo.Type;
            }
            else
            {
                // With no match, a profile with no name becomes Public and a named one becomes
                // Generic.
                if (string.IsNullOrEmpty(wifiProfile.ProfileName))
                {
                    wifiProfile.ProfileType = ProfileType.Public;
                }
                else
                {
                    wifiProfile.ProfileType = ProfileType.Generic;
                }
            }
        }

        /// <summary>
        /// Gets the connection information.
        /// </summary>
        /// <param name="wifiProfile">The wifi profile.</param>
        /// <returns>The connection info.</returns>
        private WifiConnectionInfo GetConnectionInfo(WifiProfile wifiProfile)
        {
            if (this.WifiConfiguration.Current == null)
            {
                return null;
            }

            WifiNetworksConfiguration networksConfiguration = this.WifiConfiguration.Current.NetworksConfiguration;
            if (networksConfiguration != null)
            {                
                // The cached match is reused only when it came from this same configuration object
                // (reference equality) and the profile still equals it. Otherwise the list is
                // searched again.
                if (networksConfiguration == wifiProfile.ConnectionParentInfo && wifiProfile.ConnectionInfo != null && wifiProfile.Equals(wifiProfile.ConnectionInfo))
                {
                    return wifiProfile.ConnectionInfo;
                }

                if (networksConfiguration.ConnectionsInfo != null)
                {
                    // The first entry that matches wins, so the order of ConnectionsInfo decides
                    // priority when several patterns fit one SSID.
                    foreach (WifiConnectionInfo connectionInfo in networksConfiguration.ConnectionsInfo)
                    {
                        if (IsSameProfile(wifiProfile, connectionInfo))
                        {
                            return connectionInfo;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Determines whether the specified profile is same profile.
        /// </summary>
        /// <param name="wifiProfile">The wifi profile.</param>
        /// <param name="connectionInfo">The connection info.</param>
        /// <returns>Returns true is the profile match the connection info</returns>
        private static bool IsSameProfile(WifiProfile wifiProfile, WifiConnectionInfo connectionInfo)
        {
            // Both the SSID and the vendor must match. A match on the SSID alone is not enough.
            return IsMatchingSsid(wifiProfile, connectionInfo) && IsMatchingVendor(wifiProfile, connectionInfo);
        }

        /// <summary>
        /// Determines whether [is matching ssid] [the specified wifi profile].
        /// </summary>
        /// <param name="wifiProfile">The wifi profile.</param>
        /// <param name="connectionInfo">The connection info.</param>
        /// <returns>Returns true is the profile match the connection info</returns>
        private static bool IsMatchingSsid(WifiProfile wifiProfile, WifiConnectionInfo connectionInfo)
        {
            // Direct equality is tried before the SSID pattern, so an entry can match by equality
            // even when its pattern does not.
            return wifiProfile.Equals(connectionInfo) || RegexHelper.IsRegexMatch(wifiProfile.Ssid, connectionInfo.SsidPattern);
        }

        /// <summary>
        /// Determines whether the Vendor of the profile is matching the specified connection info.
        /// </summary>
        /// <param name="wifiProfile">The wifi profile.</param>
        /// <param name="connectionInfo">The connection info.</param>
        /// <returns>Returns true is the profile match the connection info</returns>
        private static bool IsMatchingVendor(WifiProfile wifiProfile, WifiConnectionInfo connectionInfo)
        {            
            // An entry with an empty or null Vendor accepts a profile from any vendor. Otherwise
            // the vendor strings must be exactly equal, with case taken into account.
            return string.IsNullOrEmpty(connectionInfo.Vendor) || wifiProfile.Vendor == connectionInfo.Vendor;
        }
    }
}
