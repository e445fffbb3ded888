/*
 * WPF editor for a Forti VPN profile, built on the generic VPN editor base. Its command handlers
 * keep the command always enabled, and when it runs they ask the inherited VPN client, as a Forti
 * client, to refresh its tunnels.
 */
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Plugins.Vpn.Forti.Clients;
using DORLATO.Dashboard.Plugins.Vpn.Forti.BusinessEntities;
using DORLATO.Dashboard.Plugins.VpnClient.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DORLATO.Dashboard.Plugins.Vpn.Forti.Controls
{
    /// <summary>
    /// Interaction logic for FortiClientVpnEditorControl.xaml
    /// </summary>
    public partial class FortiClientVpnEditorControl : VpnEditorControl<FortiVpnProfile>
    {
        public FortiClientVpnEditorControl()
        {
            // Loads this control's XAML markup.
            InitializeComponent();
        }

        private void OnCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Refresh is always enabled and marked handled so the command does not route further
            // up.
            e.CanExecute = true;
            e.Handled = true;
        }

        private void OnCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ((FortiVpnClient)VpnClient).RefreshTunnels();
            // Marks the command handled so it stops routing to parent elements.
            e.Handled = true;
        }
    }
}
