namespace DORLATO.Dashboard.Plugins.Vpn.Cisco.Plugins
{
    using Controls;
    using DORLATO.Dashboard.Plugins.VpnClient.Controls;
    using DORLATO.Dashboard.Plugins.VpnClient.Plugins;
    using DORLATO.Dashboard.Settings.ApplicationScope;
    using System.Windows;

    /// <summary>
    /// Represents the ViewModel plugin of <see cref="Clients.CiscoVpnClient"/>.
    /// </summary>
    public class CiscoVpnEditorTemplatePlugin : VpnClientTemplatePlugin<Clients.CiscoVpnClient, CiscoVpnClientEditorControl>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CiscoVpnEditorTemplatePlugin" /> class.
        /// </summary>
        public CiscoVpnEditorTemplatePlugin()
        {
            // The group name decides where the host lists this template, here among the editor
            // templates.
            this.GroupName = PluginsGroups.Default.EditorTemplate;
        }

        /// <summary>
        /// Gets the template friendly name.
        /// </summary>
        public override string FriendlyName
        {
            get { return "Cisco VPN Client Editor"; }
        }

        /// <summary>
        /// Gets the data context dependency property.
        /// </summary>
        public override DependencyProperty DataContextDependencyProperty
        {
            // The host binds the client to this property, which raises OnVpnClientChanged in the
            // editor.
            get { return VpnEditorControl<Clients.CiscoVpnProfile>.VpnClientProperty; }
        }
    }
}
