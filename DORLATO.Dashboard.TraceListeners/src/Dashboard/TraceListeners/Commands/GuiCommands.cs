/*
 * Declares the routed commands the trace listener UI binds to, created once when the class is
 * first used.
 */
using System.Windows.Input;
using DORLATO.Dashboard.CoreUI.Commands;

namespace DORLATO.Dashboard.TraceListeners.Commands
{
    public static class GuiCommands
    {
        /// <summary>
        /// Every command is created here, so none of the properties is null when first read.
        /// </summary>
        static GuiCommands()
        {
            Filter = new ExRoutedCommand();
            SearchNext = new ExRoutedCommand();
            SearchPrevious = new ExRoutedCommand();
            Debug = new ExRoutedCommand();
            Undebug = new ExRoutedCommand();
            Clear = new ExRoutedCommand();
        }

        public static ICommand Filter { get; private set; }
        public static ICommand SearchNext { get; private set; }
        public static ICommand SearchPrevious { get; private set; }
        /// <summary>
        /// Debug, Undebug and Clear have public setters and can be replaced from outside. Filter
        /// and the search commands can only be assigned here.
        /// </summary>
        public static ICommand Debug { get; set; }
        public static ICommand Undebug { get; set; }
        public static ICommand Clear { get; set; }
    }
}
