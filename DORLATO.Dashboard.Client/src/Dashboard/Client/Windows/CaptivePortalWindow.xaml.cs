using System;
using DORLATO.Dashboard.Core.BusinessEntities.Vpn;
using DORLATO.Dashboard.UI.Windows;

namespace DORLATO.Dashboard.Client.Windows
{
    /// <summary>
    /// Shows the captive portal that stands between the connection and the VPN, so that the user
    /// can log in on it (VpnViewModel opens it while the VPN service detects the portal).
    /// </summary>
    public partial class CaptivePortalWindow : BaseWindow
    {
        private CaptivePortalInfo _info;

        public CaptivePortalWindow()
        {
            InitializeComponent();
        }

        public CaptivePortalInfo Info
        {
            get { return _info; }
            set
            {
                _info = value;
                DataContext = value;
                Uri page = value == null ? null : value.ResponseUri ?? new Uri(value.OriginalUrl);
                if (page != null)
                {
                    browser.Navigate(page);
                }
            }
        }
    }
}
