/*
 * Declares the basic VPN client plug-in, bound to GenericVpnClient and enabled by a global
 * setting, and an editor-template plug-in. The editor-template plug-in joins the editor-template
 * group and binds the client through the editor control's VpnClient dependency property.
 */
using System.Windows;
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
using DORLATO.Dashboard.Plugins.VpnClient.Clients;
using DORLATO.Dashboard.Plugins.VpnClient.Controls;
using DORLATO.Dashboard.Plugins.VpnClient.Properties;
using DORLATO.Dashboard.Settings.ApplicationScope;

namespace DORLATO.Dashboard.Plugins.VpnClient.Plugins
{
    /// <summary>
    /// This is the basic implementation of a VPN plugin
    /// </summary>
    public class BasicVpnClientPlugin : VpnClientPlugin<GenericVpnClient>
    {
        #region Constructors
        #endregion

        #region Properties
        /// <summary>
        /// Gets the friendly name of the plugin
        /// </summary>
        public override string FriendlyName
        {
            get { return VpnClientRes.FriendlyName; }
        }

        public override string ResourceFileName
        {
            get { return ResourceFiles.VpnClient; }
        }

        /// <summary>
        /// Overrides the base class's always-true value, so this client can be turned off through
        /// IsBasicClientEnabled.
        /// </summary>
        protected override bool IsEnabled
        {
            get { return GlobalSettings.Default.IsBasicClientEnabled; }
        }

        #endregion
    }

    /// <summary>
    /// Edits the profiles of the basic client.
    /// </summary>
    public class BasicVpnEditorTemplatePlugin : VpnClientTemplatePlugin<GenericVpnClient, BasicVpnClientEditorControl>
    {
        public BasicVpnEditorTemplatePlugin()
        {
            // Placed in the editor-template group rather than the reader-template group that
            // VpnServiceControl loads.
            GroupName = PluginsGroups.Default.EditorTemplate;
        }

        public override string FriendlyName
        {
            get { return "Basic VPN Client Editor"; }
        }

        public override DependencyProperty DataContextDependencyProperty
        {
            // The editor control's data context is supplied through VpnEditorControl's VpnClient
            // property, typed here for GenericVpnProfile.
            get { return VpnEditorControl<GenericVpnProfile>.VpnClientProperty; }
        }
    }
}
