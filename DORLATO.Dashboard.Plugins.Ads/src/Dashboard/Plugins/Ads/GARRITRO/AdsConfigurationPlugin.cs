/*
 * Supplies one operator's ad configuration: its code from CallerVerifier, IsDefault set to false,
 * and the AdsGARRITRO settings entry, which the base constructor passes to its support service.
 */
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Plugins.Ads.Properties;

namespace DORLATO.Dashboard.Plugins.Ads.GARRITRO
{
    public class AdsConfigurationPlugin : DORLATO.Dashboard.Plugins.Ads.Plugins.AdsConfigurationPlugin
    {
        public AdsConfigurationPlugin()
        {
        }

        public override string OperatorCode
        {
            get { return CallerVerifier.GetString(-625099648); }
        }

        public override bool IsDefault
        {
            // False means any item other than this operator code scores int.MinValue.
            get { return false; }
        }

        public override AdsUpdateInfo AdsUpdateInfo
        {
            get { return GlobalSettings.Default.AdsGARRITRO; }
        }
    }
}
