namespace DORLATO.Dashboard.Plugins.VpnClient.Controls
{
    using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
    using DORLATO.Dashboard.UI.Controls;
    using System.Windows;

    /// <summary>
    /// Logique d'interaction pour GenericVpnProfileReaderControl.xaml
    /// </summary>
    public partial class GenericVpnProfileReaderControl : TSUserControl
    {
        #region Public dependency properties
        /// <summary>
        /// The registered name "VpnProfile" must match the CLR property name, since bindings reach
        /// the value through this field and bypass the wrapper. The default is null until a profile
        /// is bound.
        /// </summary>
        public static readonly DependencyProperty VpnProfileProperty = DependencyProperty.Register("VpnProfile", typeof(GenericVpnProfile), typeof(GenericVpnProfileReaderControl), new UIPropertyMetadata(null));
        /// <summary>
        /// Gets or sets the generic vpn profile
        /// </summary>
        public GenericVpnProfile VpnProfile
        {
            // Keep only the GetValue call here, since bindings never run accessor code.
            get { return (GenericVpnProfile)GetValue(VpnProfileProperty); }
            set { SetValue(VpnProfileProperty, value); }
        }
        #endregion Public dependency properties

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericVpnProfileReaderControl"/> class.
        /// </summary>
        public GenericVpnProfileReaderControl()
        {
            this.InitializeComponent();
        }
    }
}
