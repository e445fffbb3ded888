/*
 * Scores how well this service matches an item string by comparing it with an operator code and a
 * default flag, and exposes the ad update info it holds. The constructor only creates a
 * ResourcesHelper; the plugin base then supplies code, flag and info through SetOperatorCode,
 * SetIsDefault and SetUpdateInfo before Initialize.
 */
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO
{
    internal sealed partial class AdsSupportService : IPluginSupport<string>, IAdsConfigurationService
    {
        #region Fields
        protected readonly ResourcesHelper Resources;
        private string opCode;
        private bool IsDefault;
        private AdsUpdateInfo updateInfo;
        #endregion
        #region Properties
        public AdsUpdateInfo Info
        {
            get { return this.updateInfo; }
        }
        #endregion
        #region Methods
        #region  Constructors
        public AdsSupportService()
        {
            this.Resources = new ResourcesHelper();
        }
        #endregion
        #region IPluginSupport<string> Members

        /// <summary>
        /// Returns 100 for an exact operator-code match, 0 for a default service whose code
        /// differs, and int.MinValue otherwise, so an exact match outranks the default.
        /// </summary>
        public int? GetSupportMetric(string item)
        {
            if (item == this.GetOperatorCode())
            { return 100; }
            // Checked after the code comparison, so a default service whose code matches still
            // scores 100.
            if (this.GetIsDefault())
            { return 0; }
            return int.MinValue;
        }

        #endregion
        #endregion
    }
}
