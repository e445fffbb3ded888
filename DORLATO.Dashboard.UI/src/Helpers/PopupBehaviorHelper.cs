/*
 * Connects a popup window to the main shell window and drives an auto-close timer. It answers the
 * popup's Apply, Close and SwitchStyle commands and forwards other routed commands to the main
 * window. Pinning and unpinning, reported through Opened and IsPinnedChanged, stop or start the
 * timer. When the timer elapses, an unpinned popup closes, unless the mouse is over it; closing
 * then waits for the next MouseLeave. Pinning also asks the shared PopupPositionService to
 * re-place the popups.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.CoreUI;
using DORLATO.Dashboard.CoreUI.Commands;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.BusinessEntities;
using System.Timers;
using DORLATO.Dashboard.UI.Properties;

namespace DORLATO.Dashboard.UI.Helpers
{
    /// <summary>
    /// Manages the integration between the Popup window and the rest of the Shell
    /// </summary>
    internal class PopupBehaviorHelper
    {
        /// <summary>
        /// Created once for all instances in the static constructor, and only when the factory's
        /// Helpers exist at type initialization; it marshals timer callbacks onto the UI thread.
        /// </summary>
        protected static ITaskManager TaskManager { get; private set; }

        /// <summary>
        /// Gets the owner window for the popup so the user can execute commands with the popup window open
        /// </summary>
        public IInputElement CommandsTarget
        {
            get
            {
                var application = Application.Current;
                // Null when no Application exists or it has no MainWindow, and command forwarding
                // is then disabled.
                return (application == null) ? null : application.MainWindow;
            }
        }


        protected Timer Timer { get; set; }
        /// <summary>
        /// Set when the timer fires while the mouse is over the popup, so the next MouseLeave
        /// closes it at once; Pin clears it.
        /// </summary>
        protected bool ShouldClose { get; set; }

        public IPopupWindow Popup { get; private set; }

        static PopupBehaviorHelper()
        {
            if(DashBoard.Core.Factory.Instance.Helpers != null)
                TaskManager = DashBoard.Core.Factory.Instance.Helpers.CreateTaskManager();
        }

        public PopupBehaviorHelper(IPopupWindow popup)
        {
            // popup must be a FrameworkElement, because element is used without a null check to
            // attach the command bindings.
            FrameworkElement element = popup as FrameworkElement;
            Popup = popup;

            CommandBinding switchCmd = new CommandBinding(Gui.SwitchStyle);
            switchCmd.CanExecute += SwitchStyle_CanExecute;
            switchCmd.Executed += SwitchStyle_Executed;
            element.CommandBindings.Add(switchCmd);

            CommandBinding applyCmd = new CommandBinding(Gui.Apply);
            applyCmd.CanExecute += Apply_CanExecute;
            applyCmd.Executed += Apply_Executed;
            element.CommandBindings.Add(applyCmd);

            CommandBinding closeCommand = new CommandBinding(ApplicationCommands.Close);
            closeCommand.CanExecute += Close_CanExecute;
            closeCommand.Executed += Close_Executed;
            element.CommandBindings.Add(closeCommand);

            // These handlers receive commands routed to the popup and forward them to the main
            // window, so shell commands keep working while the popup has focus.
            CommandManager.AddCanExecuteHandler(element, HelpCmdCanExecute);
            CommandManager.AddExecutedHandler(element, HelpCmdExecuted);

            Popup.Opened += Popup_Opened;
            Popup.Closed += Popup_Closed;
            Popup.MouseLeave += Popup_MouseLeave;
            Popup.IsPinnedChanged += Popup_IsPinnedChanged;

            // The first countdown uses PopupTimeout, and Popup_MouseLeave later changes it to
            // HidePopupAfterMouseLeave. Only UnPin attaches the Elapsed handler.
            Timer = new Timer
            {
                Interval = GlobalSettings.Default.PopupTimeout.TotalMilliseconds
            };

        }

        void HelpCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The event is marked handled even when CanExecute is false, so the query stops
            // routing at the popup.
            e.CanExecute = CommandsTarget != null && (e.Command is RoutedCommand);
            e.Handled = true;
        }

        void HelpCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RoutedCommand cmd = e.Command as RoutedCommand;
            // CanExecute is checked again against the main window; when that fails, the event is
            // left unhandled and keeps routing.
            if(cmd != null && CommandsTarget != null && cmd.CanExecute(e.Parameter, CommandsTarget))
            {
                cmd.Execute(e.Parameter, CommandsTarget);
                e.Handled = true;
            }
        }

        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the close logic is
            // marshalled to the UI thread.
            TaskManager.InvokeInUI(CloseWhenMouseLeave);
        }

        void SwitchStyle_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (CommandsTarget != null);
            e.Handled = e.CanExecute;
            return;
        }

        void SwitchStyle_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SwitchToCommandsTarget();
            e.Handled = true;
        }

        public void SwitchToCommandsTarget()
        {
            // Runs Gui.Show on the main window and closes the popup only if that command actually
            // ran.
            bool executed = CommandsHelper.ExecuteCommand(Gui.Show, CommandsTarget, CommandsTarget);
            if(executed)
                Popup.Close();
        }

        void Apply_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
            return;
        }

        void Apply_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Popup.Result = true;
            Popup.Close();
            e.Handled = true;
        }

        void Close_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
            return;
        }

        void Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Popup.Result = false;
            Popup.Close();
            e.Handled = true;
        }

        protected void Popup_Opened(object sender, EventArgs e)
        {
            RefreshPin();
        }

        void Popup_IsPinnedChanged(object sender, EventArgs e)
        {
            RefreshPin();
        }

        protected void Popup_Closed(object sender, EventArgs e)
        {
            Timer.Stop();
        }

        protected void Popup_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Setting Interval on a running System.Timers.Timer restarts its count, so leaving the
            // popup delays the close by HidePopupAfterMouseLeave. While the popup is pinned, the
            // timer stays stopped.
            Timer.Interval = GlobalSettings.Default.HidePopupAfterMouseLeave.TotalMilliseconds;
            if(ShouldClose)
                CloseWhenMouseLeave();
        }

        protected void CloseWhenMouseLeave()
        {
            // The timer never closes a popup that is under the mouse; the flag defers the close to
            // the next MouseLeave.
            if(Popup.IsMouseOver)
                ShouldClose = true;
            else
                Popup.Close();
        }

        public void Pin()
        {
            // Detaches the handler, stops the countdown and clears any deferred close, so a pinned
            // popup stays open until it is closed explicitly.
            Timer.Elapsed -= Timer_Elapsed;
            Timer.Stop();
            ShouldClose = false;
            Singleton<PopupPositionService>.Instance.RefreshPopups();
        }

        public void UnPin()
        {
            Timer.Elapsed += Timer_Elapsed;
            Timer.Start();
        }

        void RefreshPin()
        {
            if(Popup.IsPinned)
                Pin();
            else
                UnPin();
        }
    }
}
