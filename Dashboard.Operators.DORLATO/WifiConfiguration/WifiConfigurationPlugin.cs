using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Settings.ApplicationScope;
using DashBoard.Operators.DORLATO.DORLATO;
using ProfileType = DORLATO.DashBoard.Core.BusinessEntities.ProfileType;
using WifiProfile = DORLATO.DashBoard.Core.BusinessEntities.WifiProfile;

namespace Dashboard.Operators.DORLATO.WifiConfiguration
{
    /// <summary>
    /// The Wi-Fi networks of the DORLATO operator (code 3123), for the Library's Wi-Fi
    /// configuration service: the operator's hotspot profiles of the older generation
    /// (WifiConfig.CorporateProfiles), each a Corporate network (all are open: authentication
    /// Open, no cipher, as a WifiConnectionInfo is by default), whose login goes through the WISPr
    /// client named by its authenticator: the operator's own networks ("DORLATO …") through
    /// RalroNex, the others through IxdeLin.
    /// </summary>
    public class WifiConfigurationPlugin : Plugin, IWifiConfiguration
    {
        private const string Code = "3123";
        private const string OperatorNetworksPrefix = "DORLATO";
        private WifiNetworksConfiguration networksConfiguration;

        public WifiConfigurationPlugin()
        {
            GroupName = PluginsGroups.Default.WifiConfiguration;
        }

        public override string FriendlyName
        {
            get { return "Wi-Fi configuration " + Code; }
        }

        public WifiNetworksConfiguration NetworksConfiguration
        {
            get { return networksConfiguration ?? (networksConfiguration = ReadNetworks()); }
        }

        protected override bool IsEnabled
        {
            get { return true; }
        }

        public int? GetSupportMetric(string operatorCode)
        {
            return operatorCode == Code ? 1 : (int?)null;
        }

        public override void Initialize()
        {
        }

        private static WifiNetworksConfiguration ReadNetworks()
        {
            var configuration = new WifiNetworksConfiguration { Code = Code };
            foreach (WifiProfile profile in WifiConfig.Default.CorporateProfiles)
            {
                configuration.ConnectionsInfo.Add(new WifiConnectionInfo
                {
                    Ssid = profile.Ssid,
                    NetworkType = profile.NetworkType,
                    Type = ProfileType.Corporate,
                    Authenticator = profile.Ssid.StartsWith(OperatorNetworksPrefix) ? "RalroNex" : "IxdeLin"
                });
            }
            return configuration;
        }

        protected override void OnPluginStarted()
        {
        }

        protected override void OnPluginSuspended()
        {
        }

        protected override void OnPluginStopped()
        {
        }
    }
}
