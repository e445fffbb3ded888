/*
 * Exposes a service whose active state follows a user-scoped ads setting. Writing Enabled stores
 * the new value in that setting and raises a change notification through OnIsActiveChanged.
 * Starting the service goes ahead only while the setting is on; otherwise the service stops at
 * once. Initialize passes straight through to the ads configuration plugins exposed by
 * AdsConfiguration.
 */
using System;
using System.ComponentModel.Composition;

using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Resources.Library;
using DORLATO.Dashboard.Settings.UserScope;

namespace DORLATO.Dashboard.Library
{
    [InheritedExport(typeof(IAdsUpdaterService)), InheritedExport(typeof(IService))]
    internal sealed partial class AdsUpdaterService : MinimalService, IAdsUpdaterService
    {
        #region Fields

        private IOperatorPlugins<IAdsConfigurationService> _adsConfiguration;

        #endregion

        public AdsUpdaterService()
        {
        }

        #region Properties

        public override string FriendlyName
        {
            get { return Properties.Resources.AdsUpdaterServiceName; }
        }

        public IOperatorPlugins<IAdsConfigurationService> AdsConfiguration
        {
            get { return _adsConfiguration; }
        }

        public bool Enabled
        {
            get
            {
                return LibrarySettings.Default.AdsEnabled;
            }
            set
            {
                // The getter reads the stored setting directly, so the old value must be captured
                // before the write. Without this copy, SetProperty would compare the new value
                // with itself and never see a change.
                bool oldValue = Enabled;

                LibrarySettings.Default.AdsEnabled = value;

                SetProperty(() => Enabled, ref oldValue, value, (state) => OnIsActiveChanged(EventArgs.Empty));
            }
        }
        #endregion

        public void Initialize()
        {
            AdsConfiguration.Initialize();
        }

        #region Private methods

        #region Service private methods

        protected override void OnStarted()
        {
            // A start request completes only while ads are enabled; with the setting off, the
            // service is stopped immediately instead of being left running.
            if (Enabled)
            {
                base.OnStarted();
            }
            else
            {
                base.Stop();
            }
        }

        #endregion

        #endregion
    }
}
