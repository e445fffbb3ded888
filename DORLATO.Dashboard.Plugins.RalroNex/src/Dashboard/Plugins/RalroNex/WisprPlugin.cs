/*
 * Registers the WISPr client with the dashboard plugin framework. The constructor places the
 * plugin in the WISPr client group, and client settings decide whether it is enabled. Initialize
 * builds a RalroNexClient using the shared web helper and exposes it as the extension.
 */
using DORLATO.Dashboard.Settings.ApplicationScope;
using DORLATO.Dashboard.Core.Library;

namespace DORLATO.Dashboard.Plugins.RalroNex
{
    public class WisprPlugin : Plugin
    {
        public WisprPlugin() : base()
        {
            GroupName = PluginsGroups.Default.WisprClients;
        }
        public override string FriendlyName
        {
            get { return "WISPr"; }
        }

        protected override bool IsEnabled
        {
            get { return Properties.ClientSettings.Default.IsEnabled; }
        }

        public override void Initialize()
        {
            RalroNexClient iph = new RalroNexClient();
            iph.WebHelper = PluginHelper.Services.WebHelper;
            // Extension is assigned only after WebHelper has been set.
            base.Extension = iph;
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

    }

}
