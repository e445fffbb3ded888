/*
 * Base for the ad configuration plugins: each subclass supplies an operator code, a default flag
 * and ad update info. The constructor copies these into a new AdsSupportService and sets it as the
 * plugin's extension. The IsEnabled setting decides whether the plugin is enabled, and its
 * lifecycle hooks do nothing.
 */
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Plugins.Ads.Properties;

namespace DORLATO.Dashboard.Plugins.Ads.Plugins
{
    public abstract class AdsConfigurationPlugin : Plugin
    {
        public abstract string OperatorCode { get; }

        public abstract bool IsDefault { get; }

        public abstract AdsUpdateInfo AdsUpdateInfo { get; }

        /// <summary>
        /// The abstract getters are read here, before any subclass constructor body runs, so
        /// overrides must not depend on subclass constructor state; the setters run before
        /// service.Initialize.
        /// </summary>
        public AdsConfigurationPlugin()
        {
            base.GroupName = DORLATO.Dashboard.Settings.ApplicationScope.PluginsGroups.Default.AdsConfiguration;
            AdsSupportService service = new AdsSupportService();
            service.SetOperatorCode(OperatorCode);
            service.SetIsDefault(IsDefault);
            service.SetUpdateInfo(AdsUpdateInfo);
            service.Initialize();
            base.Extension = service;
        }

        public override string FriendlyName
        {
            get { return CallerVerifier.GetString(-625099749) + OperatorCode; }
        }

        protected override bool IsEnabled
        {
            get { return GlobalSettings.Default.IsEnabled; }
        }

        public override void Initialize()
        {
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
