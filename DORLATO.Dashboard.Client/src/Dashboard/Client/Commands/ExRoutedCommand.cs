/*
 * Routed command that keeps its own ICommand.CanExecuteChanged subscribers, so Refresh can raise
 * that event on demand.
 */
using System;
using System.Windows.Input;
using DORLATO.DashBoard.Core;

namespace DORLATO.DashBoard.Client.Commands
{
    public class ExRoutedCommand : RoutedCommand, ICommand
    {
        #region Overrides de ICommand

        private EventHandler _canExecute;

        event EventHandler ICommand.CanExecuteChanged
        {
            add { _canExecute += value; }
            remove { _canExecute -= value; }
        }

        #endregion

        #region Methodes publiques

        public void Refresh()
        {
            // Only listeners added through the ICommand interface are in this delegate, so Refresh
            // does nothing if there are none.
            if (_canExecute != null)
            {
                _canExecute(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
