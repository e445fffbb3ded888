/*
 * Adapts a generic realm-aware VPN editor base to Junos profiles by supplying the values it asks
 * for: a manufacturer string, a false partial-match flag, the password box from the markup, and a
 * realm refresh URL.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Security.Cryptography;

using DORLATO.Dashboard.Plugins.VpnClient;
using DORLATO.Dashboard.UI;
using DORLATO.Dashboard.UI.Controls;

using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
using DORLATO.Dashboard.Plugins.VpnClient.Controls;
using DORLATO.Dashboard.Plugins.Vpn.Junos.BusinessEntities;
using DORLATO.Dashboard.Plugins.Vpn.Junos.Properties;

namespace DORLATO.Dashboard.Plugins.Vpn.Junos.Controls
{
    /// <summary>
    /// Interaction logic for JunosVpnProfileEditorControl.xaml
    /// </summary>
    public partial class JunosVpnProfileEditorControl : VpnEditorControlWithRealms<JunosVpnProfile>
    {

        protected override string DevicesManufacturerName
        {
            get { return "Juniper"; }
        }

        protected override bool DevicesPartialMatch
        {
            get { return false; }
        }


        protected override PasswordControl PasswordControl
        {
            get
            {
                return this.TextBoxPassword;
            }
        }

        /// <summary>
        /// Gets the URL to be called on clicking on refreshing the realm.
        /// </summary>
        /// <returns></returns>
        protected override string GetRealmRefreshUrl()
        {
            // The configured realm URL takes precedence; only when it is null or empty does the
            // cloned profile's launch URL serve as fallback, and if that profile or its launch
            // info is missing the empty or null setting is returned as is.
            var url = GlobalSettings.Default.RealmUrl;
            if (string.IsNullOrEmpty(url) && ClonedProfile != null && ClonedProfile.LaunchInfo != null)
            {
                return ClonedProfile.LaunchInfo.Url;
            }
            return url;
        }

        

        public JunosVpnProfileEditorControl()
        {
            // InitializeComponent builds the XAML tree, so TextBoxPassword is null before this
            // call.
            InitializeComponent();
        }


 
    }
}
