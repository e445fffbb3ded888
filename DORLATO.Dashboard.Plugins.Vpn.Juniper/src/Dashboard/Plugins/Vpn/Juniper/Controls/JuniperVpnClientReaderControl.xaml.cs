/*
 * Read-only view for a profile of this VPN client; it only builds its XAML content and adds no
 * behaviour to its generic base.
 */
using DORLATO.Dashboard.Plugins.Vpn.Juniper.Clients;
using DORLATO.Dashboard.Plugins.VpnClient.Controls;
using System.Windows;

namespace DORLATO.Dashboard.Plugins.Vpn.Juniper.Controls
{
    public partial class JuniperVpnClientReaderControl : VpnReaderControl<JuniperVpnProfile>
    {
        #region Constructors

        public JuniperVpnClientReaderControl()
            : base()
        {
            InitializeComponent();
        }

        #endregion
    }
}
