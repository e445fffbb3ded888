using System;

namespace DORLATO.Dashboard.Core.BusinessEntities.Vpn
{
    /// <summary>
    /// A captive portal met while checking connectivity before a VPN connects: the address that
    /// was asked for, where the answer came from, and how long the check has waited so far. The
    /// VPN service keeps updating one instance while it waits, so the window showing it follows
    /// the changes.
    /// </summary>
    public class CaptivePortalInfo : NotifyObject
    {
        private string _originalUrl;
        private Uri _responseUri;
        private double _currentProgress;
        private double _maximumProgress;

        /// <summary>
        /// The connectivity check address.
        /// </summary>
        public string OriginalUrl
        {
            get { return _originalUrl; }
            set { SetProperty("OriginalUrl", ref _originalUrl, value); }
        }

        /// <summary>
        /// The address the answer came from; a portal shows up as a redirection to another
        /// address. Null when no answer came.
        /// </summary>
        public Uri ResponseUri
        {
            get { return _responseUri; }
            set { SetProperty("ResponseUri", ref _responseUri, value); }
        }

        /// <summary>
        /// Milliseconds waited so far.
        /// </summary>
        public double CurrentProgress
        {
            get { return _currentProgress; }
            set { SetProperty("CurrentProgress", ref _currentProgress, value); }
        }

        /// <summary>
        /// Milliseconds after which the check gives up.
        /// </summary>
        public double MaximumProgress
        {
            get { return _maximumProgress; }
            set { SetProperty("MaximumProgress", ref _maximumProgress, value); }
        }
    }
}
