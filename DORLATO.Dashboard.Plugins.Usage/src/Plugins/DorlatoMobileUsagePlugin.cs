/*
 * Hosts DorlatoMobileUsageControl in the Mobile tab for the DORLATO qualification only, switched
 * on or off by a global setting.
 */
#region Using Directives

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Plugins.Usage.Controls.DORLATOUsage;
using DORLATO.Dashboard.Plugins.Usage.Properties;
using DORLATO.Dashboard.Resources.Client;

#endregion

namespace DORLATO.Dashboard.Plugins.Usage.Plugins
{
    public partial class DorlatoMobileUsagePlugin : UsagePlugin<DorlatoMobileUsageControl>
    {
        public override string FriendlyName
        {
            get { return Translations.DorlatoMobileUsagePlugin_FriendlyName; }
        }

        public override string TabHeader
        {
            get { return MainConnectionTypeRes.Mobile; }
        }

        protected override bool IsEnabled
        {
            get { return GlobalSettings.Default.IsDorlatoMobilePluginEnabled; }
        }

        public override void Initialize()
        {
            base.Initialize();

            // This plugin applies only to the DORLATO qualification.
            this.SupportedOperators.Add(ApplicationConstants.QualificationDORLATO);

            // These assignments come after base.Initialize, which sets UsageService and Settings.
            // Setting DongleService here fires the control's change callback, which subscribes to
            // dongle events and computes CanUseOnlineUsage.
            UsageControl.ConsumptionService = PluginHelper.Services.ConsumptionService;
            UsageControl.DongleService = PluginHelper.Services.DongleService;
            UsageControl.OperatorConfigService = PluginHelper.Services.OperatorConfigurationService;

            UsageControl.IsVisibleChanged += OnUsageControlVisibleChanged;
        }
    }
}
