using System.Windows.Input;
using DORLATO.Dashboard.CoreUI.Commands;
namespace DORLATO.Dashboard.ClientCommands
{
    /// <summary>
    /// Unlike the other command classes, these setters are public, so assigning a new instance
    /// leaves existing XAML bindings pointing at the old one.
    /// </summary>
    public static class Gui
    {
        /// <summary>
        /// OPen TestWindow
        /// </summary>
        public static ICommand TestWindow { get; set; }
        /// <summary>
        /// Opens the advanced configuration tab.
        /// </summary>
        public static ICommand AdvancedConfigTab { get; set; }
       /// <summary>
        /// Shows the credits
        /// </summary>
        public static ICommand ShowCredits { get; set; }
        public static ICommand PubService { get; set; }
        /// <summary>
        /// Handles the service bar action.
        /// </summary>
        public static ICommand HandleServiceBarAction { get; set; }

        /// <summary>
        /// Shows the configuration URI form.
        /// </summary>
        public static ICommand ShowConfigurationUri { get; set; }

        /// <summary>
        /// Runs before the first member access, so every member is non-null when a screen loads.
        /// </summary>
        static Gui()
        {
            TestWindow = new ExRoutedCommand();
            AdvancedConfigTab = new ExRoutedCommand();
            ShowCredits = new ExRoutedCommand();
            PubService = new ExRoutedCommand();
            HandleServiceBarAction = new ExRoutedCommand();
            ShowConfigurationUri = new ExRoutedCommand();
        }
    }
}
