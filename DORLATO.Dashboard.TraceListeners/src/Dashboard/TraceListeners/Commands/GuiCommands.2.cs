using System.Windows.Input;

namespace DORLATO.DashBoard.TraceListeners.Commands
{
    /// <summary>
    /// Contains commands for the UI of the trace viewer.
    /// </summary>
    public static class GuiCommands
    {
        /// <summary>
        /// Filters channel.
        /// </summary>
        public static ICommand Filter { get; private set; }

        /// <summary>
        /// Moves to the next result.
        /// </summary>
        public static ICommand SearchNext { get; private set; }

        /// <summary>
        /// Moves to the previous result.
        /// </summary>
        public static ICommand SearchPrevious { get; private set; }

        /// <summary>
        /// Switches to Standard log mode.
        /// </summary>
        public static ICommand Debug { get; set; }

        /// <summary>
        /// Switches to default log mode.
        /// </summary>
        public static ICommand Undebug { get; set; }

        /// <summary>
        /// Clears the log.
        /// </summary>
        public static ICommand Clear { get; set; }


        /// <summary>
        /// RoutedCommands carry no logic of their own; the views that bind to them decide what each
        /// one does. Debug, Undebug and Clear have public setters, so another command may be
        /// assigned to them later.
        /// </summary>
        static GuiCommands()
        {
            Filter = new RoutedCommand();
            SearchNext = new RoutedCommand();
            SearchPrevious = new RoutedCommand();
            Debug = new RoutedCommand();
            Undebug = new RoutedCommand();
            Clear = new RoutedCommand();
        }
    }
}
