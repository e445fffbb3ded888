using System.Windows.Input;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.CoreUI.Commands
{
    /// <summary>
    /// A command binding whose Executed handlers run on a background thread, so a long command
    /// does not freeze the window. CanExecute still runs on the UI thread. A handler that shows a
    /// window must marshal that part back to the UI thread itself.
    /// </summary>
    public class BackgroundCommandBinding : CommandBinding
    {
        /// <summary>
        /// Runs the handlers; without one (no factory helpers) they run inline.
        /// </summary>
        public static ITaskManager TaskManager { get; set; }

        static BackgroundCommandBinding()
        {
            if (Factory.Instance.Helpers != null)
            {
                TaskManager = Factory.Instance.Helpers.CreateTaskManager();
            }
        }

        public BackgroundCommandBinding()
        {
            base.Executed += this.OnExecuted;
        }

        public BackgroundCommandBinding(ICommand command)
            : base(command)
        {
            base.Executed += this.OnExecuted;
        }

        /// <summary>
        /// Raised on a background thread when the command is executed.
        /// </summary>
        public new event ExecutedRoutedEventHandler Executed;

        private void OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ExecutedRoutedEventHandler handler = this.Executed;
            if (handler == null)
            {
                return;
            }

            // The command counts as handled at once (the base binding marks it so when this
            // returns); the work itself is queued.
            if (TaskManager != null)
            {
                TaskManager.ExecuteBackground(() => handler(sender, e));
            }
            else
            {
                handler(sender, e);
            }
        }
    }
}
