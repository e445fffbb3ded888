using System;
using System.Windows.Data;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.CoreUI.Translate
{
    /// <summary>
    /// Define a binding that reports the exceptions raised while updating its source
    /// </summary>
    public class BindingErrorAware : Binding
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the task manager to invoke on UI and background threads when handling an exception
        /// </summary>
        public static ITaskManager TaskManager { get; set; }

        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BindingErrorAware"/> class.
        /// </summary>
        public BindingErrorAware() : this(null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BindingErrorAware"/> class.
        /// using the path and attaching the UpdateSourceExceptionFilter
        /// </summary>
        /// <param name="path">the binding path</param>
        public BindingErrorAware(string path)
            : base(path)
        {
            // Every exception raised while writing back to the source goes through HandleError.
            UpdateSourceExceptionFilter = HandleError;
        }

        /// <summary>
        /// Cctor that initializes binding TaskManager if there is a factory available.
        /// </summary>
        static BindingErrorAware()
        {
            // TaskManager stays null when no factory helpers exist, and HandleError then
            // dereferences it.
            if (DashBoard.Core.Factory.Instance.Helpers != null)
            {
                TaskManager = DashBoard.Core.Factory.Instance.Helpers.CreateTaskManager();
            }
        }

        #endregion Public Constructors

        private object HandleError(object sender, Exception exception)
        {
            BindingExpressionBase bindingExpression = sender as BindingExpressionBase;

            if (bindingExpression != null)
            {
                // Re-reads the source into the target in the background so the control shows the
                // value the source kept.
                TaskManager.InvokeInBackgroundUI(bindingExpression.UpdateTarget);
            }

            TaskManager.ThreadsHelper.OnUnhandledException(exception);

            // Returning the exception makes WPF record it as a validation error on the binding.
            return exception;
        }
    }
}
