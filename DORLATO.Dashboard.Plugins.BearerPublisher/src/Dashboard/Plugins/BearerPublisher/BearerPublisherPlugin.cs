namespace DORLATO.Dashboard.Plugins.BearerPublisher
{
    using System;
    using Microsoft.Win32;
    using DORLATO.Dashboard.Core;
    using DORLATO.Dashboard.Core.BusinessEntities;
    using Factory = DORLATO.DashBoard.Core.Factory;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.Core.Library;
    using DORLATO.Dashboard.Plugins.BearerPublisher.Properties;
    using MainConnectionType = DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType;

    /// <summary>
    /// Publishes the type of the current network bearer to the registry.
    /// </summary>
    public class BearerPublisherPlugin : Plugin
    {
        #region Private Members

        private IRegistryHelper registryHelper;
        private BearerType currentBearer;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="DORLATO.Dashboard.Plugins.BearerPublisher.BearerPublisherPlugin"/> class.
        /// </summary>
        public BearerPublisherPlugin()
        {
            this.RegistryHelper = Factory.Instance.Helpers.CreateRegistryHelper(RegistryView.Default);
        }

        #endregion

        #region Protected Properties

        public override string FriendlyName
        {
            get
            {
                return LocalizedStrings.PluginFriendlyName;
            }
        }

        protected IRegistryHelper RegistryHelper
        {
            get { return this.registryHelper; }
            private set { this.registryHelper = value; }
        }

        protected BearerType CurrentBearer
        {
            get { return this.currentBearer; }
            private set { this.currentBearer = value; }
        }

        /// <summary>
        /// Indicates whether the instance is enabled or not according to the application settings.
        /// </summary>
        protected override bool IsEnabled
        {
            get
            {
                // Read on every access, so the value comes from the loaded configuration rather
                // than from a cached copy in the plugin.
                return GlobalSettings.Default.IsEnabled;
            }
        }

        #endregion


        #region Plugin initialization

        /// <summary>
        /// Called before the plugin is started. Performs no initialization.
        /// </summary>
        public override void Initialize() { }

        /// <summary>
        /// Called when the plugin is loaded and the host is about to start it. 
        /// This method is guaranteed to be called between <see cref="DORLATO.Dashboard.Plugins.BearerPublisher.BearerPublisherPlugin.Initialize"/> and <see cref="DORLATO.Dashboard.Plugins.BearerPublisher.BearerPublisherPlugin.OnPluginStopped"/>.
        /// This is a good place to subscribe to global events and perform the initial configuration.
        /// </summary>
        protected override void OnPluginStarted()
        {
            // Publishes the bearer before subscribing, so the registry holds a value even if no
            // event ever fires, and later events compare against it.
            this.SetCurrentBearer(this.GetRealBearer());
            // All three events share one handler, which rereads the full state instead of using
            // the event arguments.
            this.PluginHelper.MainConnectionChanged += this.PluginHelper_EventRaised;
            this.PluginHelper.RegistrationStateChanged += this.PluginHelper_EventRaised;
            this.PluginHelper.AccessTechnologyChanged += this.PluginHelper_EventRaised;
        }

        /// <summary>
        /// Called when the plugin is suspended.
        /// </summary>
        protected override void OnPluginSuspended()
        {
            // Suspending only unsubscribes. The last published bearer stays in the registry and in
            // CurrentBearer.
            this.PluginHelper.MainConnectionChanged -= this.PluginHelper_EventRaised;
            this.PluginHelper.RegistrationStateChanged -= this.PluginHelper_EventRaised;
            this.PluginHelper.AccessTechnologyChanged -= this.PluginHelper_EventRaised;
        }

        /// <summary>
        /// Called when the plugin is stopped and is about to be unloaded.
        /// No other method will be called on the instance once <see cref="DORLATO.Dashboard.Plugins.BearerPublisher.BearerPublisherPlugin.OnPluginStopped"/> is called.
        /// This is a good place to (safely) unsubscribe from global events to avoid leaks.
        /// </summary>
        protected override void OnPluginStopped()
        {
            try
            {
                this.PluginHelper.MainConnectionChanged -= this.PluginHelper_EventRaised;
                this.PluginHelper.RegistrationStateChanged -= this.PluginHelper_EventRaised;
                this.PluginHelper.AccessTechnologyChanged -= this.PluginHelper_EventRaised;
            }
            finally
            {
                // Runs even if unsubscribing throws, so the registry entry is always cleared on
                // stop. CurrentBearer keeps its last value because null is not assigned to it.
                this.SetCurrentBearer(null);
            }
        }

        #endregion

        #region Plugin logic

        void PluginHelper_EventRaised(object sender, EventArgs e)
        {
            var newValue = this.GetRealBearer();

            // Skips the registry write and log line when the derived bearer is unchanged, so
            // repeated or unrelated events cost only one lookup.
            if (newValue != this.CurrentBearer)
            {
                this.SetCurrentBearer(newValue);
            }
        }

        BearerType GetRealBearer()
        {
            switch (this.PluginHelper.GetMainConnectionType())
            {
                // None and any connection type not listed here both map to BearerType.None.
                case MainConnectionType.None:
                    break;
                case MainConnectionType.Wifi:
                    return BearerType.Wifi;
                case MainConnectionType.Mobile:
                    return GetMobileBearer();
            }

            return BearerType.None;
        }

        BearerType GetMobileBearer()
        {
            MobileNetworkInformation mobileNetworkInfo = this.PluginHelper.GetMobileNetworkInfo();
            // With no mobile information, reports no bearer rather than guessing a speed.
            if (mobileNetworkInfo == null)
            {
                return BearerType.None;
            }

            // Roaming is checked first and overrides the access technology.
            if (mobileNetworkInfo.IsRoaming)
            {
                return BearerType.Roaming;
            }

            switch (mobileNetworkInfo.AccessTechnology)
            {
                // Unknown technology is treated as slow.
                case MobileAccessTechnology.Unknown:
                case MobileAccessTechnology.CSD:
                case MobileAccessTechnology.GPRS:
                    return BearerType.MobileLow;

                case MobileAccessTechnology.EDGE:
                case MobileAccessTechnology.UMTS:
                // Any technology not listed, including newer ones, is treated as fast.
                default:
                    {
                        return BearerType.MobileHigh;
                    }
            }
        }

        /// <summary>
        /// A null bearer clears the published value. A non-null bearer is stored as the enum's
        /// integer, for example MobileHigh is written as 3.
        /// </summary>
        void SetCurrentBearer(BearerType? bearer)
        {
            if (bearer != null)
            {
                this.CurrentBearer = bearer.Value;
            }

            this.RegistryHelper.SetElement(
                Registry.CurrentUser,
                LocalizedStrings.DashboardRootKey,
                LocalizedStrings.BearerValueName,
                (int?)bearer);

            TraceWriter.WriteFormattedLine(
                TraceWriterLevel.Information,
                TraceSwitches.DebugSwitch,
                "Current bearer: '{0}'",
                bearer);
        }
        #endregion
    }
}
