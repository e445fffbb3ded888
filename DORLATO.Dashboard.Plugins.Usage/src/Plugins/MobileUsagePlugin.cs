/*
 * Hosts OfflineMobileUsageControl in the Mobile tab for operators other than the DORLATO
 * qualification, switched on or off by a global setting. It gives the control the dongle and
 * operator configuration services.
 */
#region Using Directives

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Plugins.Usage.Controls.Common;
using DORLATO.Dashboard.Plugins.Usage.Properties;
using DORLATO.Dashboard.Resources.Client;

#endregion

namespace DORLATO.Dashboard.Plugins.Usage.Plugins
{
    public class MobileUsagePlugin : UsagePlugin<OfflineMobileUsageControl>
    {
        public override string FriendlyName
        {
            get { return Translations.MobileUsagePlugin_FriendlyName; }
        }
        public override string TabHeader
        {
            get { return MainConnectionTypeRes.Mobile; }
        }
        protected override bool IsEnabled
        {
            get { return GlobalSettings.Default.IsMobilePluginEnabled; }
        }

        public override void Initialize()
        {
            base.Initialize();

            // The DORLATO qualification is excluded here and supported by
            // DorlatoMobileUsagePlugin. Both plugins use the Mobile tab header.
            this.ForbiddenOperators.Add(ApplicationConstants.QualificationDORLATO);

            // Unlike the DORLATO plugin, this plugin assigns no consumption service and attaches
            // no visibility handler.
            UsageControl.DongleService = PluginHelper.Services.DongleService;
            UsageControl.OperatorConfigService = PluginHelper.Services.OperatorConfigurationService;
        }
    }
}
