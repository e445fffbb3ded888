/*
 * WPF control that holds a Junos VPN client in a bindable dependency property, which its XAML
 * reads to display the client.
 */
using System.Windows;
using DORLATO.Dashboard.Plugins.Vpn.Junos.Clients;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Plugins.Vpn.Junos.Controls
{
    /// <summary>
    /// Shows a Junos client with its selected profile, read-only.
    /// </summary>
    public partial class JunosVpnClientReaderControl : TSUserControl
    {
        /// <summary>
        /// Registered under "VpnClient" with a null default; bindings go through this registration
        /// rather than the wrapper below.
        /// </summary>
        public static readonly DependencyProperty VpnClientProperty = DependencyProperty.Register("VpnClient", typeof(JunosVpnClient), typeof(JunosVpnClientReaderControl), new UIPropertyMetadata(null));

        public JunosVpnClientReaderControl()
        {
            // Loads the XAML part of the control and must run first.
            InitializeComponent();
        }

        public JunosVpnClient VpnClient
        {
            get { return (JunosVpnClient)GetValue(VpnClientProperty); }
            set { SetValue(VpnClientProperty, value); }
        }
    }
}
