/*
 * Classifies the device's main connection into a bearer category and publishes it as an integer in
 * a current-user registry value while the service runs. On start it writes the current bearer and
 * attaches one handler to the main-connection, registration and access-technology change events,
 * each of which recomputes the bearer and writes it only when it differs. On stop it detaches the
 * handler and writes null. PluginHelper must be assigned before start, since OnStarted uses it
 * directly.
 */
using System;
using Microsoft.Win32;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Diagnostics;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Core.DiagnosticCodes;

namespace DORLATO.DashBoard.Plugins.BearerPublisher
{
    /// <summary>
    /// The registry receives these members' integer values: None 0, Wifi 1, MobileLow 2, MobileHigh
    /// 3, Roaming 4, so reordering them changes what gets published.
    /// </summary>
    public enum BearerType
    {
        None,
        Wifi,
        MobileLow,
        MobileHigh,
        Roaming
    }

    public class BearerPublisher : MinimalService, IPlugin
    {
        public BearerPublisher()
        {
            RegistryHelper = Factory.Instance.Helpers.CreateRegistryHelper();
        }

        public override string FriendlyName => Labels.BEARERPUBLISHER;

        public IPluginHelper PluginHelper { get; set; }

        protected IRegistryHelper RegistryHelper { get; private set; }

        protected BearerType CurrentBearer { get; private set; }

        protected override void OnStarted()
        {
            SetCurrentBearer(GetCurrentBearer());
            PluginHelper.MainConnectionChanged += PluginHelperOnConnectionStateChanged;
            PluginHelper.RegistrationStateChanged += PluginHelperOnConnectionStateChanged;
            PluginHelper.AccessTechnologyChanged += PluginHelperOnConnectionStateChanged;
            base.OnStarted();
        }

        protected override void OnStopped()
        {
            try
            {
                PluginHelper.MainConnectionChanged -= PluginHelperOnConnectionStateChanged;
                PluginHelper.RegistrationStateChanged -= PluginHelperOnConnectionStateChanged;
                PluginHelper.AccessTechnologyChanged -= PluginHelperOnConnectionStateChanged;
            }
            finally
            {
                // Runs in finally so the registry value is cleared even if detaching a handler
                // throws; CurrentBearer keeps its last value.
                SetCurrentBearer(null);
            }
            base.OnStopped();
        }

        private void PluginHelperOnConnectionStateChanged(object sender, EventArgs eventArgs)
        {
            BearerType bearer = GetCurrentBearer();
            // Skips the registry write and trace when a change event leaves the category as it
            // was.
            if (bearer != CurrentBearer)
                SetCurrentBearer(bearer);
        }

        private BearerType GetCurrentBearer()
        {
            switch (PluginHelper.GetMainConnectionType())
            {
                case MainConnectionType.Wifi:
                    return BearerType.Wifi;
                case MainConnectionType.Cellular:
                    return GetCurrentMobileBearer();
                default:
                    return BearerType.None;
            }
        }

        private BearerType GetCurrentMobileBearer()
        {
            var info = PluginHelper.GetMobileNetworkInfo();
            // Cellular with no network info is reported as None.
            if (info == null)
                return BearerType.None;
            // Checked before access technology, so roaming on any technology reports Roaming.
            if (info.IsRoaming)
                return BearerType.Roaming;
            var answer = info.AccessTechnology;
            switch (answer)
            {
                case AccessTechnology.GPRS:
                case AccessTechnology.EDGE:
                case AccessTechnology.CDMA:
                    return BearerType.MobileLow;
                // Every technology not listed above, including unrecognised ones, counts as
                // MobileHigh.
                default:
                    return BearerType.MobileHigh;
            }
        }

        private void SetCurrentBearer(BearerType? bearer)
        {
            if (bearer.HasValue)
                CurrentBearer = bearer.Value;
            // The nullable cast passes null on stop and otherwise the enum's integer, for example
            // MobileHigh as 3.
            RegistryHelper.SetElement(Registry.CurrentUser, RegistryPath.BEARER, RegistryPath.BEARER_VALUE, (int?)bearer);
            TraceWriter.WriteLine(Sources.BearerPublisher, $"{Labels.CURRENT_BEARER_SET_TO}{bearer}");
        }
    }
}
