//
// This is the connection 3g WPF Commands class. You can bind your UI to these commands from your XAML.
//

using System.Windows.Input;
using DORLATO.Dashboard.CoreUI.Commands;

namespace  DORLATO.Dashboard.ClientCommands
{
   /// <summary>
   /// Each command is created once, in the static constructor, before any member is first read, so
   /// every screen that binds to a member shares the same instance.
   /// </summary>
   public static class Connection3G
    {
        /// <summary>
        /// Selects the device.
        /// </summary>
        public static ICommand SelectDevice
       {
            // The setter is private, so the instance cannot be replaced after the static
            // constructor runs.
            get;
            private set;
        }
        /// <summary>
        /// Fully installs the device.
        /// </summary>
        public static ICommand FullInstallDevice
        {
            get;
            private set;
        }
        /// <summary>
        /// Connects the 3G.
        /// </summary>
        public static ICommand Connect3G
       {
            get;
            private set;
        }
        /// <summary>
        /// Cancels the 3G connection.
        /// </summary>
        public static ICommand Cancel3G
        {
            get;
            private set;
        }
        /// <summary>
        /// Disconnect3G.
        /// </summary>
        public static ICommand Disconnect3G
        {
            get;
            private set;
        }
        /// <summary>
        /// Disconnects the 3G if connected.
        /// </summary>
        public static ICommand Disconnect3GIfConnected
        {
            get;
            private set;
        }

        /// <summary>
        /// Switch auto connect mode
        /// </summary>
        public static ICommand SwitchAutoConnectMode
        {
            get;
            private set;
        }

        /// <summary>
        /// switch Wifi mode
        /// </summary>
        public static ICommand SwitchWifiAccessMode
        {
            get;
            private set;
        }

        /// <summary>
        /// Every XAML reference and CommandBinding that uses a member gets this same object, so an
        /// execute call reaches handlers registered for it anywhere along the element route.
        /// </summary>
        static Connection3G()
       {
            SelectDevice = new ExRoutedCommand();
            FullInstallDevice = new ExRoutedCommand();
            Connect3G = new ExRoutedCommand();
            Disconnect3G = new ExRoutedCommand();
            Cancel3G = new ExRoutedCommand();
            Disconnect3GIfConnected = new ExRoutedCommand();
            SelectDevice = new ExRoutedCommand();
            SwitchAutoConnectMode = new ExRoutedCommand();
            SwitchWifiAccessMode = new ExRoutedCommand();
        }
    }
}
