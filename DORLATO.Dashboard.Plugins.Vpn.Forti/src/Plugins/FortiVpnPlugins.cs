/*
 * Registers the Forti pieces with the plug-in host. Two client plug-ins offer the tunnel and SSL
 * client types, each enabled by its own setting. Both share one resource file, which they register
 * with the UI culture helper when initialized. Three template plug-ins choose their group in the
 * constructor and name the dependency property through which the host hands a client or profile to
 * an editor or reader control.
 */
using System.Windows;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Vpn.Forti.Clients;
using DORLATO.Dashboard.Plugins.Vpn.Forti.Controls;
using DORLATO.Dashboard.Plugins.Vpn.Forti.Properties;
using DORLATO.Dashboard.Plugins.VpnClient.Controls;
using DORLATO.Dashboard.Plugins.VpnClient.Plugins;
using DORLATO.Dashboard.Settings.ApplicationScope;

namespace DORLATO.Dashboard.Plugins.Vpn.Forti.Plugins
{
    /// <summary>
    /// Offers the vendor's tunnel client as a VPN client type.
    /// </summary>
    public class FortiVpnPlugin : VpnClientPlugin<FortiVpnClient>
    {
        /// <summary>
        /// Both client plug-ins use this key, so renaming it changes how both are registered.
        /// </summary>
        public const string ResourceFile = "FortiVpnRes";

        public override string FriendlyName
        {
            get { return FortiVpnRes.FriendlyName; }
        }

        public override string ResourceFileName
        {
            get { return ResourceFile; }
        }

        public override void Initialize()
        {
            // The base setup runs before the Forti resources are registered.
            base.Initialize();
            DORLATO.DashBoard.Core.Factory.Instance.CoreUI.UICultureHelper.TryRegister(FortiVpnRes.ResourceManager, ResourceFile);
        }

        protected override bool IsEnabled
        {
            // Read from application settings, so the tunnel client can be turned off without
            // affecting the SSL one.
            get { return GlobalSettings.Default.IsEnabled; }
        }
    }

    /// <summary>
    /// Offers the SSL console client as a VPN client type.
    /// </summary>
    public class SslFortiVpnPlugin : VpnClientPlugin<SslFortiVpnClient>
    {
        public override string FriendlyName
        {
            get { return FortiVpnRes.SslFriendlyName; }
        }

        public override string ResourceFileName
        {
            // Reuses the tunnel plug-in's key, because both client types read strings from the
            // same resources.
            get { return FortiVpnPlugin.ResourceFile; }
        }

        /// <summary>
        /// The client type is named by its own key of the Forti resources.
        /// </summary>
        public override void Initialize()
        {
            // The cast on the next line throws InvalidCastException if Extension is not a VpnType.
            base.Initialize();
            ((VpnType)Extension).FriendlyName.ResourceKey = "SslFriendlyName";
            DORLATO.DashBoard.Core.Factory.Instance.CoreUI.UICultureHelper.TryRegister(FortiVpnRes.ResourceManager, FortiVpnPlugin.ResourceFile);
        }

        protected override bool IsEnabled
        {
            // A separate flag from IsEnabled, so each client type can be switched off on its own.
            get { return GlobalSettings.Default.IsSslFortiEnabled; }
        }
    }

    /// <summary>
    /// Edits the profiles of the tunnel client.
    /// </summary>
    public class FortiVpnEditorTemplatePlugin : VpnClientTemplatePlugin<FortiVpnClient, FortiClientVpnEditorControl>
    {
        public FortiVpnEditorTemplatePlugin()
        {
            // The group is set at construction, so it is known before the host sorts plug-ins.
            GroupName = PluginsGroups.Default.EditorTemplate;
        }

        public override string FriendlyName
        {
            // This name and the reader names below are fixed English strings, not resource
            // lookups.
            get { return "FortiClient Editor"; }
        }

        public override DependencyProperty DataContextDependencyProperty
        {
            // The generic editor base for Forti profiles declares this property.
            get { return VpnEditorControl<BusinessEntities.FortiVpnProfile>.VpnClientProperty; }
        }
    }

    /// <summary>
    /// Shows the profiles of the tunnel client, read-only.
    /// </summary>
    public class FortiVpnReaderTemplatePlugin : VpnClientTemplatePlugin<BusinessEntities.FortiVpnProfile, FortiVpnProfileReaderControl>
    {
        public FortiVpnReaderTemplatePlugin()
        {
            // Both reader plug-ins share the reader-template group.
            GroupName = PluginsGroups.Default.ReaderTemplate;
        }

        public override string FriendlyName
        {
            get { return "FortiClient Reader"; }
        }

        public override DependencyProperty DataContextDependencyProperty
        {
            // The host sets the profile through this property of the reader control.
            get { return FortiVpnProfileReaderControl.VpnProfileProperty; }
        }
    }

    /// <summary>
    /// Shows the profiles of the SSL client, read-only.
    /// </summary>
    public class SslFortiVpnReaderTemplatePlugin : VpnClientTemplatePlugin<BusinessEntities.SslFortiVpnProfile, SslFortiVpnProfileReaderControl>
    {
        public SslFortiVpnReaderTemplatePlugin()
        {
            GroupName = PluginsGroups.Default.ReaderTemplate;
        }

        public override string FriendlyName
        {
            get { return "FortiClient SSL Reader"; }
        }

        public override DependencyProperty DataContextDependencyProperty
        {
            // The host sets the SSL profile through this property of the SSL reader control.
            get { return SslFortiVpnProfileReaderControl.VpnProfileProperty; }
        }
    }
}
