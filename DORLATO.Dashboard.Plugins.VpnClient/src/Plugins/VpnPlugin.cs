/*
 * Adds a "VPN" tab to the main tabs group. Initialize queues the tab's construction on the UI
 * thread while Extension is still null. The tab's header is a localized label, and its content is
 * a VpnServiceControl wired to the shared services and VPN service. After the tab becomes the
 * Extension, the plug-in registers itself with that service as its main UI plug-in.
 */
using System.Windows.Controls;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Plugins.VpnClient.Controls;
using DORLATO.Dashboard.Plugins.VpnClient.Properties;
using DORLATO.Dashboard.Settings;

namespace DORLATO.Dashboard.Plugins.VpnClient.Plugins
{
    public class VpnPlugin : Plugin
    {
        public VpnPlugin()
        {
            GroupName = Settings.ApplicationScope.PluginsGroups.Default.MainTabs;
            SupportedOperators.Add(Constants.Dorlato);
        }

        public override string FriendlyName
        {
            get { return "VPN"; }
        }

        protected override bool IsEnabled
        {
            // Unlike the template plug-ins, this tab can be switched off through the global
            // settings.
            get { return GlobalSettings.Default.IsEnabled; }
        }

        public override void Initialize()
        {
            if (Extension == null)
            {
                //When the UI is accessible.
                PluginHelper.TaskManager.InvokeInUI(DoInitialize);
            }
        }

        protected override void OnPluginStarted()
        {
        }

        protected override void OnPluginSuspended()
        {
        }

        protected override void OnPluginStopped()
        {
        }

        private void DoInitialize()
        {
            var vpn = new TabItem
            {
                Header = new CultureAwareLabel
                {
                    ResourceFile = ResourceFiles.VpnClient,
                    ResourceKey = "VpnTabTitle"
                },
                Content = new VpnServiceControl
                {
                    Services = PluginHelper.Services,
                    VpnService = PluginHelper.Services.VpnService
                }
            };

            Extension = vpn;

            // This gives the VPN service a reference back to the plug-in that owns the tab, and it
            // is set only after Extension is assigned.
            PluginHelper.Services.VpnService.MainUIVpnPlugin = this;
        }
    }
}
