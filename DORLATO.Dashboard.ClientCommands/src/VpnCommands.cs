/*
 * Holds the VPN screen's commands as static ICommand properties, each filled with its own
 * ExRoutedCommand by the static constructor. Because the setters are private, nothing outside this
 * class can swap an instance after that, so every binding keeps the same object.
 */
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
        /// <summary>
        /// Typed as ICommand, so callers needing RoutedCommand members such as the name or input
        /// gestures must cast.
        /// </summary>
        public static ICommand ManageVpn
        {
            get;
            private set;
        }
        /// <summary>
        /// Runs once per application domain, before the first use of any member.
        /// </summary>
        public static ICommand ConnectProfile
        {
            get;
            private set;
        }
        public static ICommand DisconnectProfile
        {
            get;
            private set;
        }
        public static ICommand AddProfile
        {
            get;
            private set;
        }
        public static ICommand DeleteProfile
        {
            get;
            private set;
        }
        public static ICommand EditProfile
        {
            get;
            private set;
        }
        public static ICommand ExportProfile
        {
            get;
            private set;
        }
        public static ICommand EditClient
        {
            get;
            private set;
        }
        /// <summary>
        /// The assignments compile because ExRoutedCommand is usable as an ICommand; its concrete
        /// type stays hidden behind the property type.
        /// </summary>
        static VpnCommands()
        {
            // Connect and ConnectProfile are distinct instances, as are Disconnect and
            // DisconnectProfile, so a CommandBinding for one never handles its pair.
            Connect = new ExRoutedCommand();
            Disconnect = new ExRoutedCommand();
            ManageVpn = new ExRoutedCommand();
            ConnectProfile = new ExRoutedCommand();
            DisconnectProfile = new ExRoutedCommand();
            AddProfile = new ExRoutedCommand();
            DeleteProfile = new ExRoutedCommand();
            EditProfile = new ExRoutedCommand();
            ExportProfile = new ExRoutedCommand();
            EditClient = new ExRoutedCommand();
        }
    }
}
