using System.Windows.Input;

namespace DORLATO.Dashboard.CoreUI.Commands
{
    /// <summary> Global GUI commands that are intented for user menu actions. </summary>
    public static class Gui
    {
        /// <summary> Gets or sets the debug command that starts a debugging process. </summary>
        public static ICommand Debug { get; set; }

        /// <summary> Gets or sets the undebug command that end a debugging process. </summary>
        public static ICommand Undebug { get; set; }

        /// <summary> Gets or sets the apply command that applies a task or process. </summary>
        public static ICommand Apply { get; set; }

        /// <summary> Gets or sets the close command that cancels a task or process. </summary>
        public static ICommand Cancel { get; set; }

        /// <summary> Gets or sets the msgbox command that shows a message box command to the user
        /// with its MessageBoxOptions as command parameter. </summary>
        public static ICommand MsgBox { get; set; }
        /// <summary> Gets or sets the command that shows something. </summary>
        public static ICommand Show { get; set; }

        /// <summary> Used to minimize the application to the notify bar area. </summary>
        public static ICommand MinimizeToNotifyBar { get; set; }

        /// <summary> Gets or sets the switch maximize command that switches the window state between
        /// maximize and normal. </summary>
        public static ICommand SwitchMaximize { get; private set; }

        /// <summary> Gets or sets the exit application command that closes the application. </summary>
        public static ICommand ExitApplication { get; private set; }

        /// <summary> Gets or sets the switch style command that switches the theme style (e.g. black, blue). </summary>
        public static ICommand SwitchStyle { get; set; }

        /// <summary> Gets or sets the switch command that allow the close the window and show another window. </summary>
        public static ICommand Switch { get; private set; }

        /// <summary> Gets or sets the navigate link command. </summary>
        public static ICommand NavigateLink { get; set; }

        /// <summary> Gets or sets the file dialog command. </summary>
        public static ICommand BrowseFileDialog { get; set; }

        /// <summary> Gets the run service which allow to run a callback command on a dispatcher thread. </summary>
        public static ICommand RunService { get; private set; }

        /// <summary>
        /// Context menu command. Like the other settable commands here, it can be replaced after
        /// startup, and bindings created before that keep the old instance.
        /// </summary>
        public static ICommand ContextMenu { get; set; }
        /// <summary>Gets or sets the command to reset, gui and process.</summary>
        /// <value>The command to reset, gui and process.</value>
        public static ICommand Reset { get; private set; }

        /// <summary>Initializes the <see cref="Gui"/> class.</summary>
        static Gui()
        {
            // Every command gets a distinct ExRoutedCommand. Routed commands are matched by
            // instance, so two entries must never share one object, or their bindings would catch
            // each other's calls.
            Debug = new ExRoutedCommand();
            Undebug = new ExRoutedCommand();
            Apply = new ExRoutedCommand();
            Cancel = new ExRoutedCommand();
            MsgBox = new ExRoutedCommand();
            Show = new ExRoutedCommand();
            MinimizeToNotifyBar = new ExRoutedCommand();
            // SwitchMaximize, ExitApplication, Switch, RunService and Reset have private setters,
            // so outside code can bind handlers to these instances but cannot replace them.
            SwitchMaximize = new ExRoutedCommand();
            ExitApplication = new ExRoutedCommand();
            SwitchStyle = new ExRoutedCommand();
            Switch = new ExRoutedCommand();
            NavigateLink = new ExRoutedCommand();
            BrowseFileDialog = new ExRoutedCommand();
            RunService = new ExRoutedCommand();
            ContextMenu = new ExRoutedCommand();
            Reset = new ExRoutedCommand();
        }
    }
}
