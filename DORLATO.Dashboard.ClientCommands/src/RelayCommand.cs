/*
 * Wraps a parameterless Procedure delegate as an ICommand. The command can run whenever Action is
 * set, and Execute invokes Action. Setting Action does not raise CanExecuteChanged itself, so
 * callers must call Refresh afterwards for bound controls to query CanExecute again.
 */
namespace DORLATO.Dashboard.ClientCommands
{
    using global::DORLATO.Dashboard.Core.Common;
    using global::System;
    using global::System.Threading;
    using global::System.Windows.Input;

    public class RelayCommand : ICommand
    {
        private EventHandler mCanExecuteChanged;

        public Procedure Action { get; set; }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                EventHandler objA = this.mCanExecuteChanged;
                // Lock-free subscribe: combine the handler into a snapshot, then publish it only
                // if the field still holds that snapshot. Otherwise another thread changed the
                // field, so retry with the value CompareExchange returned.
                while (true)
                {
                    EventHandler objB = (EventHandler) Delegate.Combine(objA, value);
                    EventHandler objC = Interlocked.CompareExchange(ref this.mCanExecuteChanged, objB, objA);
                    if (object.ReferenceEquals(objC, objA))
                    {
                        return;
                    }
                    objA = objC;
                }
            }

            remove
            {
                EventHandler objA = this.mCanExecuteChanged;
                // Same compare-and-swap retry as add, using Delegate.Remove, so concurrent
                // unsubscribes are not lost.
                while (true)
                {
                    EventHandler objB = (EventHandler) Delegate.Remove(objA, value);
                    EventHandler objC = Interlocked.CompareExchange(ref this.mCanExecuteChanged, objB, objA);
                    if (object.ReferenceEquals(objC, objA))
                    {
                        return;
                    }
                    objA = objC;
                }
            }
        }

        /// <summary>
        /// The parameter is ignored, and availability depends only on whether Action is assigned.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return (this.Action != null);
        }

        public void Execute(object parameter)
        {
            this.Action();
        }

        public void Refresh()
        {
            // The field is null when no handler is subscribed.
            if (this.mCanExecuteChanged != null)
            {
                this.mCanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
