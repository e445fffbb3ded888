namespace DORLATO.Dashboard.Plugins.VpnClient.Controls
{
    using DORLATO.Dashboard.UI.Controls;
    using DORLATO.Dashboard.Core.Interfaces;
    using System.Windows;

    /// <summary>
    /// Logique d'interaction pour AutoConnectControl.xaml
    /// </summary>
    public partial class AutoConnectControl : TSUserControl
    {

        #region Public dependency properties
        /// <summary>
        /// The registered name "VpnService" must match the CLR property name, because XAML and
        /// bindings go through the dependency property and never call this wrapper. The default
        /// value is null, so the control must cope with having no service.
        /// </summary>
        public static readonly DependencyProperty VpnServiceProperty = DependencyProperty.Register("VpnService", typeof(IVpnService), typeof(AutoConnectControl), new UIPropertyMetadata(null));
        /// <summary>
        /// Gets or sets the vpn service
        /// </summary>
        public IVpnService VpnService
        {
            get { return (IVpnService)GetValue(VpnServiceProperty); }
            set { SetValue(VpnServiceProperty, value); }
        }
        #endregion Public dependency properties

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoConnectControl"/> class.
        /// </summary>
        public AutoConnectControl()
        {
            // Loads the markup from AutoConnectControl.xaml. Dependency property values set before
            // this call still apply.
            this.InitializeComponent();
        }
    }
}
