/*
 * Registers the editor control as a template plugin for this VPN client. The constructor places it
 * in the editor-template group. DataContextDependencyProperty names the generic editor base's
 * VpnClientProperty, the property that carries the client into the control.
 */
using DORLATO.Dashboard.Plugins.Vpn.Juniper.Clients;
using DORLATO.Dashboard.Plugins.Vpn.Juniper.Controls;
using DORLATO.Dashboard.Plugins.VpnClient.Controls;
using DORLATO.Dashboard.Plugins.VpnClient.Plugins;
using DORLATO.Dashboard.Settings.ApplicationScope;
using System.Windows;

namespace DORLATO.Dashboard.Plugins.Vpn.Juniper.Plugins
{
    public class JuniperVpnEditorTemplatePlugin : VpnClientTemplatePlugin<JuniperVpnClient, JuniperVpnClientEditorControl>
    {
        #region Constructors

        public JuniperVpnEditorTemplatePlugin()
            : base()
        {
            this.GroupName = PluginsGroups.Default.EditorTemplate;
        }

        #endregion

        #region Properties

        public override string FriendlyName => "Juniper Vpn Editor UI";

        public override DependencyProperty DataContextDependencyProperty => VpnEditorControl<JuniperVpnProfile>.VpnClientProperty;

        #endregion
    }
}
