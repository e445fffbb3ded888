namespace DORLATO.Dashboard.Plugins.Vpn.Cisco.Plugins
{
    using DORLATO.Dashboard.Core;
    using Factory = DORLATO.DashBoard.Core.Factory;
    using DORLATO.Dashboard.Plugins.Vpn.Cisco.Properties;
    using DORLATO.Dashboard.Plugins.VpnClient.Plugins;

    /// <summary>
    /// Represents the plugin of <see cref="Clients.CiscoVpnClient"/>.
    /// </summary>
    public class CiscoVpnPlugin : VpnClientPlugin<Clients.CiscoVpnClient>
    {
        /// <summary>
        /// Gets the plugin friendly name.
        /// </summary>
        public override string FriendlyName
        {
            get { return CiscoVpnClientRes.FriendlyName; }
        }

        /// <summary>
        /// Gets the plugin resource dictionary path.
        /// </summary>
        public override string ResourceFileName
        {
            get { return Resources.ResourceCiscoVpnClientResName; }
        }

        /// <summary>
        /// Initializes this the data context plugin. 
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The resource manager is registered under the same name as ResourceFileName, so
            // culture changes reach this plugin's strings. It runs after base.Initialize.
            Factory.Instance.CoreUI.UICultureHelper.Register(CiscoVpnClientRes.ResourceManager, Resources.ResourceCiscoVpnClientResName);
        }
    }
}
