using System;
using System.Windows.Input;

namespace DORLATO.Dashboard.CoreUI.Commands
{
    /// <summary> A routed command whose CanExecuteChanged event can be raised on demand. </summary>
    public class ExRoutedCommand : RoutedCommand, ICommand
    {
        /// <summary>
        /// Keeps its own copy of the handlers so that Refresh can notify subscribers directly,
        /// without waiting for the input system to requery.
        /// </summary>
        private EventHandler _canExecuteChanged;

        /// <summary> Occurs when changes occur that affect whether or not the command should
        /// execute. </summary>
        event EventHandler ICommand.CanExecuteChanged
        {
            // Each handler is also passed to the base event, so the usual CommandManager requery
            // notifications still reach it.
            add
            {
                this._canExecuteChanged += value;
                this.CanExecuteChanged += value;
            }
            remove
            {
                this._canExecuteChanged -= value;
                this.CanExecuteChanged -= value;
            }
        }

        /// <summary> Raises the CanExecuteChanged event. </summary>
        public void Refresh()
        {
            // If nobody has subscribed, nothing is raised.
            if (this._canExecuteChanged != null)
                this._canExecuteChanged(this, EventArgs.Empty);
        }
    }
}
