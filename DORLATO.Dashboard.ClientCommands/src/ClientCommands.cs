using System.Windows.Input;
using DORLATO.Dashboard.CoreUI.Commands;
namespace DORLATO.Dashboard.ClientCommands
{
    /// <summary>
    /// Commands of the client's main views.
    /// </summary>
    public static class ClientCommands
    {
        /// <summary>
        /// Shows the advanced configuration.
        /// </summary>
        public static RoutedCommand AdvancedConfiguration
        {
            get;
            private set;
        }

        static ClientCommands()
        {
            AdvancedConfiguration = new ExRoutedCommand();
        }
    }
}
