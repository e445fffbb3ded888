using System;

namespace DORLATO.Dashboard.Core.Exceptions
{
    /// <summary>
    /// A fault of the Dashboard that is always shown as a popup, never as a dialog.
    /// </summary>
    public class PopupException : BaseException
    {
        public PopupException() {}
        public PopupException(string message) : base(message) { }
        public PopupException(string message, Exception inner) : base(message, inner) { }
    }
}
