/*
 * Plugin entry for this VPN client type. Its display name comes from the localized
 * ResourceStringsB table, and its resource file name from ConfigStrings.
 */
using DORLATO.Dashboard.Core;
using Factory = DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.Plugins.Vpn.Juniper.Clients;
using DORLATO.Dashboard.Plugins.VpnClient.Plugins;

namespace DORLATO.Dashboard.Plugins.Vpn.Juniper.Plugins
{
    public class JuniperVpnPlugin : VpnClientPlugin<JuniperVpnClient>
    {
        #region Constructors

        public JuniperVpnPlugin()
            : base()
        {
        }

        #endregion

        #region Properties

        public override string FriendlyName => ResourceStringsB.PluginFriendlyName;

        public override string ResourceFileName => ConfigStrings.ResourceFileName;

        #endregion

        #region Methods

        public override void Initialize()
        {
            base.Initialize();
            // Runs after base.Initialize and registers ResourceStringsB's resource manager with
            // the UI culture helper under the same file name that ResourceFileName returns.
            Factory.Instance.CoreUI.UICultureHelper.Register(ResourceStringsB.ResourceManager, ConfigStrings.ResourceFileName);
        }

        #endregion
    }
}
