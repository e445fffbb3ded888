/*
 * Supplies the editor template for Junos VPN profiles by pairing the JunosVpnClient model with the
 * JunosVpnProfileEditorControl view through the generic template base class.
 */
using DORLATO.Dashboard.Plugins.Vpn.Junos.Clients;
using DORLATO.Dashboard.Plugins.Vpn.Junos.Controls;
using DORLATO.Dashboard.Plugins.VpnClient.Plugins;
using System.Windows;
using DORLATO.Dashboard.Settings.ApplicationScope;

namespace DORLATO.Dashboard.Plugins.Vpn.Junos.Plugins {
    public class JunosVpnEditorTemplatePlugin :
            VpnClientTemplatePlugin<JunosVpnClient, JunosVpnProfileEditorControl> {
        public JunosVpnEditorTemplatePlugin() {
            // The editor group is what separates this plugin from the reader template, which uses
            // the same client type.
            this.GroupName = PluginsGroups.Default.EditorTemplate;
        }

        public override string FriendlyName {
            get {
                return Resources.Text.Plugins.JunosVpnEditorTemplatePlugin_FriendlyName;
            }
        }

        /// <summary>
        /// This is the property declared on the same control type passed as the second generic
        /// argument.
        /// </summary>
        public override DependencyProperty DataContextDependencyProperty {
            get {
                return JunosVpnProfileEditorControl.VpnClientProperty;
            }
        }
    }
}
