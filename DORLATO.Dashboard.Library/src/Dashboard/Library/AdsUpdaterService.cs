using System;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library
{
    internal sealed partial class AdsUpdaterService
    {
        /// <summary>
        /// Sets the advertisement configurations of the operators (the plug-ins of the
        /// AdsConfiguration group).
        /// </summary>
        public void SetAdsConfigurationPlugins(IOperatorPlugins<IAdsConfigurationService> value)
        {
            _adsConfiguration = value;
        }

        /// <summary>
        /// Enabling the advertisements starts the service, disabling them stops it.
        /// </summary>
        private void OnIsActiveChanged(EventArgs e)
        {
            if (Enabled && !IsActive)
            {
                Start();
            }
            else if (!Enabled && IsActive)
            {
                Stop();
            }
        }
    }
}
