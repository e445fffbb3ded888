namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;

    using EventArguments;
    using DORLATO.DashBoard.Core.EventArguments;

    public interface IExceptionsHandler
    {
        bool PlaySound { get; set; }

        /// <summary>
        /// Upper bound on handled exceptions before ExceptionOverflow is raised.
        /// </summary>
        int MaxExceptions { get; set; }

        IOperatorConfigurationService OperatorService { get; set; }

        void Initialize();


        /// <summary>
        /// Handles an exception.
        /// </summary>
        /// <param name="owner">The window where to show a message box or popup.</param>
        /// <param name="group">A string representing the group of the exception (message box or popup).</param>
        /// <param name="exception">The exception to handle.</param>
        /// <param name="showType">The type of element that will display the exception.</param>
        void Handle(IWindow owner, string group, Exception exception, ShowType showType = ShowType.ShowDepends);

        /// <summary>
        /// Decides whether an exception is shown as a message box or as a popup.
        /// </summary>
        ShowType GetExceptionShowType(Exception exception);

        /// <summary>
        /// Raised when more exceptions arrive than MaxExceptions allows.
        /// </summary>
        event EventHandler ExceptionOverflow;

        event EventHandler<ElementEventArgs<object>> ExceptionShowing;
    }
}
