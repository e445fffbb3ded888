/*
 * A WPF control whose one dependency property, VpnClient, is what its XAML view binds to. It has
 * no other logic.
 */
namespace DORLATO.Dashboard.Plugins.Vpn.Cisco.Controls
{
    using DORLATO.Dashboard.Plugins.Vpn.Cisco.Clients;
    using DORLATO.Dashboard.UI.Controls;
    using System.Windows;

    /// <summary>
    /// Shows a Cisco client with its selected profile, read-only.
    /// </summary>
    public partial class CiscoVpnClientReaderControl : TSUserControl
    {
        /// <summary>
        /// Defaults to null, and the view shows nothing useful until VpnClient is set.
        /// </summary>
        public static readonly DependencyProperty VpnClientProperty = DependencyProperty.Register("VpnClient", typeof(CiscoVpnClient), typeof(CiscoVpnClientReaderControl), new UIPropertyMetadata(null));

        public CiscoVpnClientReaderControl()
        {
            // Loads the XAML view that binds to VpnClient.
            this.InitializeComponent();
        }

        public CiscoVpnClient VpnClient
        {
            get { return (CiscoVpnClient)GetValue(VpnClientProperty); }
            set { SetValue(VpnClientProperty, value); }
        }
    }
}
