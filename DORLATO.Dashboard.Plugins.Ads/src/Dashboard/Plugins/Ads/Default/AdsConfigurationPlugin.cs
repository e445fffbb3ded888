/*
 * Supplies the fallback ad configuration: an operator code from CallerVerifier, IsDefault set to
 * true, and the AdsDefault settings entry, all read by the base constructor.
 */
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Plugins.Ads.Properties;

namespace DORLATO.Dashboard.Plugins.Ads.Default
{
    public class AdsConfigurationPlugin : DORLATO.Dashboard.Plugins.Ads.Plugins.AdsConfigurationPlugin
    {
        public AdsConfigurationPlugin()
        {
        }

        public override string OperatorCode
        {
            get { return CallerVerifier.GetString(-625099734); }
        }

        public override bool IsDefault
        {
            // True lets GetSupportMetric score 0 rather than int.MinValue when the item does not
            // match.
            get { return true; }
        }

        public override AdsUpdateInfo AdsUpdateInfo
        {
            get { return GlobalSettings.Default.AdsDefault; }
        }
    }
}
