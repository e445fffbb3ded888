/*
 * Holds two routed commands, Optimize and Restore, created once in the static constructor so that
 * UI bindings share them.
 */
using System.Windows.Input;

namespace DORLATO.DashBoard.Optimizer
{
    static class AppCommands
    {
        public static ICommand Optimize { get; set; }
        public static ICommand Restore { get; set; }

        static AppCommands()
        {
            Optimize = new RoutedCommand();
            Restore = new RoutedCommand();
        }
    }
}
