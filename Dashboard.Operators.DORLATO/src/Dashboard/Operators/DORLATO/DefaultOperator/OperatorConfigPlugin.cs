/*
 * Supplies a fallback operator profile: most members forward to a settings singleton in this
 * namespace, read through its synchronized Default instance, or to a localized-string or
 * GetCurrent/Get lookup performed on each property read. The plugin itself holds no fields, so
 * every answer reflects the current application configuration or the attribute defaults.
 */
using Localization;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Resources;
using System.CodeDom.Compiler;


namespace Dashboard.Operators.DORLATO.DefaultOperator
{
    /// <summary>
    /// Représente la configuration du plugin pour DORLATO.
    /// </summary>
    public class OperatorConfigPlugin : OperatorPlugin, IPluginSupport<OperatorSelectionKey>, IOperatorConfiguration
    {
        #region Constructors

        /// <summary>
        /// The base constructor runs first, so this assignment overrides any FallbackMetric value
        /// the base sets.
        /// </summary>
        public OperatorConfigPlugin() : base()
        {
            this.FallbackMetric = 0;
        }

        #endregion

        /// <summary>
        /// Unless the config file overrides it, the default XML yields four items: web navigation
        /// (hidden in light view), SMS inbox, VPN switch, and settings (hidden in full view).
        /// </summary>
        public ServicesBarItems ServicesBarItems { get { return OperatorConfig.Default.ServicesBar; } }

        public override string Code { get { return "3123"; } }

        public string Name { get { return FallbackStrings.DefaultNetwork(); } }

        public string QualityReportsName { get { return FallbackStrings.DefaultQualityReports(); } }

        public string Logo { get { return OperatorConfig.Default.Logo; } }

        public string DefaultAdvertisement { get { return OperatorConfig.Default.DefaultAdvertisement; } }

        public IOperatorUrls Urls { get { return OperatorUrls.Default; } }

        public IOperatorMessages Messages { get { return DefaultOperatorMessages.GetCurrent(); } }

        public ISmsConfiguration SmsConfiguration { get { return SmsConfig.Default; } }

        public IRasConfiguration RasConfiguration { get { return RasConfig.Default; } }

        public global::DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IWifiConfiguration WifiConfiguration { get { return WifiConfig.Default; } }

        /// <summary>
        /// This resolves to the MsisdnRetrievalConfig in this plugin's own namespace, not the
        /// Dashboard.Operators.DORLATO.DORLATO one; here the parrot message, answer pattern and
        /// web-service settings default to empty strings.
        /// </summary>
        public IMsisdnRetrievalConfiguration MsisdnRetrievalConfiguration { get { return MsisdnRetrievalConfig.Default; } }

        

        public IOperatorAccountInfo AccountInfo { get { return DefaultAccountInfo.Get(); } }

        /// <summary>
        /// The global::Localization prefix is needed because a bare WindowsTitles here would bind
        /// to this property itself.
        /// </summary>
        public IWindowsTitles WindowsTitles { get { return global::Localization.WindowsTitles.GetCurrent(); } }
    }
}
