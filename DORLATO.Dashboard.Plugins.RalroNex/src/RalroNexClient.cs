/*
 * Implements WISPr hotspot authentication for Wi-Fi connections through WisprSessionHash and the
 * native library. The constructor registers a shared navigation callback and seeds the log-off URL
 * from settings. CanAccessInternet probes test URLs to detect a captive portal, Login replaces the
 * stored log-off URL on success, and LogOff uses whichever log-off URL is stored.
 */
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Interfaces;
using AuthenticationInfo = DORLATO.DashBoard.Core.BusinessEntities.AuthenticationInfo;
using System.Text;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Plugins.RalroNex.Interop;
using DORLATO.Dashboard.Plugins.RalroNex.BusinessEntities;
using DORLATO.Dashboard.Plugins.RalroNex.Properties;

namespace DORLATO
{
    internal sealed partial class RalroNexClient : IPluginSupport<WifiConnectionInfo>, IWisprClient
    {
        private IWebHelper _webHelper;
        private IQosService _qosService;
        private string _logOffUrl;
		/// <summary>
		/// Static, so once it is set, one delegate serves every instance.
		/// </summary>
		private static NavigationCallback _navigationCallback;

        public RalroNexClient()
        {
			// Created only while none is set; later instances re-register the same delegate with
			// the native library.
			if(GetNavigationCallback() == null)
			{
                SetNavigationCallback(new NavigationCallback(OnNavigation));
			}
			SelritecInterop.SetWisprNavigationCallback(GetNavigationCallback());
			// Starts from the configured log-off URL, so LogOff can run before any successful
			// Login on this instance.
			this.SetLogOffUrl(ClientSettings.Default.WisprSelritecLogOff);
        }

        #region IWisprClient

        public IWebHelper WebHelper
        {
            get { return _webHelper; }
            set { _webHelper = value; }
        }


        #endregion

        #region IPluginsAuthenticator<WifiConnectionInfo> Membres

        public string DefaultUserNameFormat
        {
            get { return ClientSettings.Default.DefaultUserNameFormat; }
        }

        /// <summary>
        /// Returns 100 when the connection names this client's authenticator, otherwise
        /// int.MinValue, including for null info; it never returns null despite the nullable type.
        /// </summary>
        public int? GetSupportMetric(WifiConnectionInfo info)
        {
            if (info != null && info.Authenticator == this.GetAuthenticatorName())
                return 100;
            return int.MinValue;
        }

        /// <summary>
        /// Tries each configured test URL in order and stops at the first decisive code. Zero means
        /// a portal login page was found, so it returns false with that page; 1 returns true. Null
        /// results and other codes move on to the next URL. If no URL decides, including when the
        /// list is empty, it returns false with a null page.
        /// </summary>
        public bool CanAccessInternet(out string urlRedirectionPage)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Information, TraceSwitches.TraceSwitch, CallerVerifier.GetString(-527512384));
            urlRedirectionPage = null;
            foreach (string testUrl in ClientSettings.Default.WisprTestUrls)
            {
                SelritecCanAccessInternetResult result = WisprSessionHash.SelritecCanAccessInternet(testUrl);
                if (result != null)
                {
                    switch ((RalroNexReturnCode)result.ReturnCode)
                    {
                        case RalroNexReturnCode.AUTH_ERROR_NONE:
                            urlRedirectionPage = result.LoginUrl;
                            TraceWriter.WriteLine(TraceWriterLevel.Information, TraceSwitches.TraceSwitch, CallerVerifier.GetString(-527512345));
                            return false;
                        case RalroNexReturnCode.AUTH_ERROR_ALREADY_CONNECTED:
                            TraceWriter.WriteLine(TraceWriterLevel.Information, TraceSwitches.TraceSwitch, CallerVerifier.GetString(-527512313));
                            return true;
                        default: TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, TraceSwitches.TraceSwitch, CallerVerifier.GetString(-527512286), testUrl, result.ReturnCode);
                            break;

                    }
                }

            }
            TraceWriter.WriteLine(TraceWriterLevel.Information, TraceSwitches.TraceSwitch, CallerVerifier.GetString(-527512345));

            return false;


        }

        /// <summary>
        /// Succeeds only on a non-null result with code zero, and only then replaces the stored
        /// log-off URL from the result; a failed login keeps the previous one.
        /// </summary>
        public bool Login(AuthenticationInfo info, string hash)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Debug, TraceSwitches.TraceSwitch, CallerVerifier.GetString(-527512216));
            RalroNexResult selritecAuthenticationResult = WisprSessionHash.SelritecLogin(hash, info.UserName, info.Password);
            if (selritecAuthenticationResult != null && selritecAuthenticationResult.ReturnCode == 0)
            {
                this.SetLogOffUrl(selritecAuthenticationResult);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null when no log-off URL is stored, true when the library returns code zero, and false
        /// for any other code or a null result.
        /// </summary>
        public bool? LogOff()
        {
            if (string.IsNullOrEmpty(this.GetLogOffUrl()))
            {
                return null;
            }
            TraceWriter.WriteLine(TraceWriterLevel.Debug, TraceSwitches.TraceSwitch, CallerVerifier.GetString(-527512162));
            RalroNexResult selritecLogOffResult = WisprSessionHash.SelritecLogOff(this.GetLogOffUrl());
            if (selritecLogOffResult != null && selritecLogOffResult.ReturnCode == 0)
            {
                return true;
            }
            return false;
        }

        #endregion

    }
}
