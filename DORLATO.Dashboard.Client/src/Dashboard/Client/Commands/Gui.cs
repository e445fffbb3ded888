/*
 * Holds one shared set of command objects as static properties, so views and code-behind refer to
 * the same instances. The static constructor creates them all before any member is first read, so
 * each property is non-null on first access. Add, Update and Delete have private setters and keep
 * their instances; every other property has a public setter and can be replaced from outside.
 */
using System.Windows.Input;

namespace DORLATO.DashBoard.Client.Commands
{
    public static class Gui
    {
        public static ICommand Add { get; private set; }
        public static ICommand Update { get; private set; }
        public static ICommand Delete { get; private set; }
        public static ICommand SwitchStyle { get; set; }
        public static ICommand MinimizeToNotifyBar { get; set; }
        public static ICommand ShowSmsPane { get; set; }
        public static ICommand NavigateLink { get; set; }
        public static ICommand LaunchOrNavigate { get; set; }


        public static ICommand ShowTV { get; set; }

        public static ICommand Apply { get; set; }
        public static ICommand Debug { get; set; }
        public static ICommand Undebug { get; set; }

        public static ICommand TestWindow { get; set; }

        public static ICommand AdvancedConfigTab { get; set; }

        public static ICommand Cancel { get; set; }
        public static ICommand ShowCredits { get; set; }

        public static ICommand PubService { get; set; }

        public static ICommand MsgBox { get; set; }

        /// <summary>
        /// Creates one command per property. A RoutedCommand carries no handler of its own, so each
        /// command does nothing until a CommandBinding for it is found along the element tree.
        /// </summary>
        static Gui()
        {
            SwitchStyle = new RoutedCommand();
            MinimizeToNotifyBar = new RoutedCommand();
            LaunchOrNavigate = new RoutedCommand();
            NavigateLink = new RoutedCommand();
            // ShowSmsPane and ShowTV use ExRoutedCommand rather than the plain RoutedCommand used
            // for the rest.
            ShowSmsPane = new ExRoutedCommand();
            ShowTV = new ExRoutedCommand();
            Apply = new RoutedCommand();
            Debug = new RoutedCommand();
            Undebug = new RoutedCommand();
            TestWindow = new RoutedCommand();
            AdvancedConfigTab = new RoutedCommand();
            Cancel = new RoutedCommand();
            ShowCredits = new RoutedCommand();
            PubService = new RoutedCommand();
            MsgBox = new RoutedCommand();
            Add = new RoutedCommand();
            Update = new RoutedCommand();
            Delete = new RoutedCommand();
        }
    }
}
