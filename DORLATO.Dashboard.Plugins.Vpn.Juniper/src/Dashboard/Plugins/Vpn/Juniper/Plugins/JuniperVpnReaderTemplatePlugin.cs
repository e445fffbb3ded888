/*
 * Registers the read-only reader control as a template plugin for this VPN client. The constructor
 * places it in the reader-template group. The client reaches the control through the control's
 * VpnClientProperty.
 */
using DORLATO.Dashboard.Plugins.Vpn.Juniper.Clients;
using DORLATO.Dashboard.Plugins.Vpn.Juniper.Controls;
using DORLATO.Dashboard.Plugins.VpnClient.Plugins;
using DORLATO.Dashboard.Settings.ApplicationScope;
using System.Windows;

namespace DORLATO.Dashboard.Plugins.Vpn.Juniper.Plugins
{
    public class JuniperVpnReaderTemplatePlugin : VpnClientTemplatePlugin<JuniperVpnClient, JuniperVpnClientReaderControl>
    {
        #region Constructors

        public JuniperVpnReaderTemplatePlugin()
            : base()
        {
            this.GroupName = PluginsGroups.Default.ReaderTemplate;
        }

        #endregion

        #region Properties

        public override string FriendlyName => "Juniper Vpn Reader UI";

        public override DependencyProperty DataContextDependencyProperty => JuniperVpnClientReaderControl.VpnClientProperty;

        #endregion
    }
}
