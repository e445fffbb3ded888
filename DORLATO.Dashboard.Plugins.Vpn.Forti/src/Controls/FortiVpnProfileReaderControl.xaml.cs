using System.Windows;

using DORLATO.Dashboard.UI.Controls;
using DORLATO.Dashboard.Plugins.Vpn.Forti.BusinessEntities;
using DORLATO.Dashboard.Plugins.VpnClient;
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;


namespace DORLATO.Dashboard.Plugins.Vpn.Forti.Controls
{
    /// <summary>
    /// <see cref="FortiVpnProfileReaderControl"/> control that reads a <see cref="FortiVpnProfile"/>
    /// </summary>
    public partial class FortiVpnProfileReaderControl : TSUserControl
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public FortiVpnProfileReaderControl()
        {
            // Loads the XAML markup; the root is named ReaderControl so bindings can reach
            // VpnProfile.
            this.InitializeComponent();
        }

        #region "FortiVpnProfile"
        /// <summary>
        /// VpnProfileProperty Dependency Property
        /// </summary>
        public static readonly DependencyProperty VpnProfileProperty =
            DependencyProperty.Register("VpnProfile", typeof(FortiVpnProfile), typeof(FortiVpnProfileReaderControl),
                new UIPropertyMetadata((PropertyChangedCallback)null));
        /// <summary>
        /// Gets or sets the VpnProfile property.
        /// </summary>
        public FortiVpnProfile VpnProfile
        {
            // Returns null until a profile is assigned or bound, since the property is registered
            // with no default value; callers must handle a null profile.
            get { return (FortiVpnProfile)GetValue(VpnProfileProperty); }
            // Registered with no change callback, so setting a new profile does not trigger any
            // code in this control.
            set { SetValue(VpnProfileProperty, value); }
        }

        #endregion
    }
}
