/*
 * Hosts WifiUsageControl in the Wifi tab for the Free qualification, switched on or off by a
 * global setting, and gives the control the Wi-Fi service.
 */
#region Using Directives

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Plugins.Usage.Controls.Others;
using DORLATO.Dashboard.Plugins.Usage.Properties;
using DORLATO.Dashboard.Resources.Client;

#endregion

namespace DORLATO.Dashboard.Plugins.Usage.Plugins
{
    public class WifiUsagePlugin : UsagePlugin<WifiUsageControl>
    {
        public override string FriendlyName
        {
            get { return Translations.WifiUsagePlugin_FriendlyName; }
        }
        public override string TabHeader
        {
            get { return MainConnectionTypeRes.Wifi; }
        }
        protected override bool IsEnabled
        {
            get { return GlobalSettings.Default.IsWifiPluginEnabled; }
        }

        public override void Initialize()
        {
            base.Initialize();

            // This is the only qualification this plugin adds to SupportedOperators.
            this.SupportedOperators.Add(ApplicationConstants.QualificationFree);

            UsageControl.WifiService = PluginHelper.Services.WifiService;
        }
    }
}
