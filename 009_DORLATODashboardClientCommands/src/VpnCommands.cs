using System.Windows.Input;
using DORLATO.Dashboard.CoreUI.Commands;
namespace DORLATO.Dashboard.ClientCommands
{
    /// <summary>
    /// Screens bind to these VPN commands by reference, so each must stay a single shared instance.
    /// </summary>
    public static class VpnCommands
    {
        /// <summary>
        /// VPN Connecton command
        /// </summary>
        public static ICommand Connect
        {
            get;
            private set;
        }
        public static ICommand Disconnect
        {
            get;
            private set;
        }
        public static ICommand ManageVpn
        {
            get;
            private set;
        }
        /// <summary>
        /// Runs once per application domain, before the first use of any member.
        /// </summary>
        static VpnCommands()
        {
            Connect = new ExRoutedCommand();
            Disconnect = new ExRoutedCommand();
            ManageVpn = new ExRoutedCommand();
        }
    }
}
