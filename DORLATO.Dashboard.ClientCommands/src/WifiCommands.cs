using System.Windows.Input;
using System.Windows;
using DORLATO.Dashboard.CoreUI.Commands;
namespace DORLATO.Dashboard.ClientCommands
{
    /// <summary>
    /// All the commands for the Wifi interface.
    /// </summary>
    public static class WifiCommands
    {
        /// <summary>
        /// Switch access mode
        /// </summary>
       public static RoutedCommand Switch
       {
           // RoutedCommand is exposed here so callers can use routing members such as CanExecute
           // with an explicit target.
           get;
           private set;
       }

        /// <summary>
        /// Connects the access with an SSID and a security key.
        /// </summary>
       public static RoutedCommand Connect
        {
            get;
            private set;
        }
        /// <summary>
        /// Logs the off.
        /// </summary>
       public static RoutedCommand LogOff
        {
            get;
            private set;
        }
        /// <summary>
        /// Runs once before the first member is read, so screens always see the same three
        /// instances.
        /// </summary>
        static WifiCommands()
        {
            Switch = new ExRoutedCommand();
            Connect = new ExRoutedCommand();
            LogOff = new ExRoutedCommand();
        }

    }
}
