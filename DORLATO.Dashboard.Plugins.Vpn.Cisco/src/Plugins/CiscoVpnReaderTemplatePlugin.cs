namespace DORLATO.Dashboard.Plugins.Vpn.Cisco.Plugins
{
    using Controls;
    using DORLATO.Dashboard.Plugins.VpnClient.Plugins;
    using DORLATO.Dashboard.Settings.ApplicationScope;
    using System.Windows;

    /// <summary>
    /// Represents the ViewModel plugin of <see cref="CiscoVpnClientReaderControl"/>.
    /// </summary>
    public class CiscoVpnReaderTemplatePlugin : VpnClientTemplatePlugin<Clients.CiscoVpnClient, CiscoVpnClientReaderControl>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CiscoVpnReaderTemplatePlugin" /> class.
        /// </summary>
        public CiscoVpnReaderTemplatePlugin()
        {
            // Same pattern as the editor plugin, but this template is filed under the reader
            // group.
            this.GroupName = PluginsGroups.Default.ReaderTemplate;
        }

        /// <summary>
        /// Gets the template friendly name.
        /// </summary>
        public override string FriendlyName
        {
            get { return "Cisco VPN Client Reader"; }
        }

        /// <summary>
        /// Gets the data context dependency property.
        /// </summary>
        public override DependencyProperty DataContextDependencyProperty
        {
            // The reader control's VpnClient property receives the client as its data context.
            get { return Controls.CiscoVpnClientReaderControl.VpnClientProperty; }
        }
    }
}
