/*
 * Supplies the read-only template for Junos VPN clients by pairing JunosVpnClient with the
 * JunosVpnClientReaderControl view through the generic template base class.
 */
using DORLATO.Dashboard.Plugins.Vpn.Junos.Clients;
using DORLATO.Dashboard.Plugins.Vpn.Junos.Controls;
using DORLATO.Dashboard.Plugins.VpnClient.Plugins;
using System.Windows;
using DORLATO.Dashboard.Settings.ApplicationScope;

namespace DORLATO.Dashboard.Plugins.Vpn.Junos.Plugins {
    public class JunosVpnReaderTemplatePlugin :
            VpnClientTemplatePlugin<JunosVpnClient, JunosVpnClientReaderControl> {
        public JunosVpnReaderTemplatePlugin() {
            // The reader group is what separates this plugin from the editor template, which uses
            // the same client type.
            this.GroupName = PluginsGroups.Default.ReaderTemplate;
        }

        public override string FriendlyName {
            get {
                return Resources.Text.Plugins.JunosVpnReaderTemplatePlugin_FriendlyName;
            }
        }

        /// <summary>
        /// The property is declared on JunosVpnClientReaderControl, the control type given as the
        /// second generic argument.
        /// </summary>
        public override DependencyProperty DataContextDependencyProperty {
            get {
                return JunosVpnClientReaderControl.VpnClientProperty;
            }
        }
    }
}
