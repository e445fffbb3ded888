using System;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.RalroNex.BusinessEntities;
using DORLATO.Dashboard.Plugins.RalroNex.Interop;
using DORLATO.Dashboard.Plugins.RalroNex.Properties;

namespace DORLATO
{
    /// <summary>Accessors of the client and the native library's navigation callback</summary>
    internal sealed partial class RalroNexClient
    {
        private static NavigationCallback GetNavigationCallback()
        {
            return _navigationCallback;
        }

        private static void SetNavigationCallback(NavigationCallback value)
        {
            _navigationCallback = value;
        }

        private string GetLogOffUrl()
        {
            return _logOffUrl;
        }

        private void SetLogOffUrl(string value)
        {
            _logOffUrl = value;
        }

        /// <summary>Keeps the log-off address of a login's result, when it gives one.</summary>
        private void SetLogOffUrl(RalroNexResult result)
        {
            if (!string.IsNullOrEmpty(result.LogOffUrl))
            {
                this.SetLogOffUrl(result.LogOffUrl);
            }
        }

        private string GetAuthenticatorName()
        {
            return ClientSettings.Default.AuthenticatorName;
        }

        /// <summary>
        /// Called by the native library before each page of the portal exchange; false stops it.
        /// With a QoS service, the page must be routed over Wi-Fi first.
        /// </summary>
        private bool OnNavigation(string url)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, TraceSwitches.TraceSwitch, "Navigation: '{0}'", url);
            return _qosService == null || _qosService.MakeUrlUseWifi(new Uri(url));
        }
    }
}
