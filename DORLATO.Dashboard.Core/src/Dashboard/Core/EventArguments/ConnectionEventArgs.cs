using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.EventArguments
{
    /// <summary>
    /// Connection or disconnection of an element. IsUnsolicited is true when the change was not
    /// asked for by the Dashboard (for example a link that came up or dropped by itself).
    /// </summary>
    public class ConnectionEventArgs<T> : ElementEventArgs<T>
    {
        public bool IsUnsolicited { get; private set; }

        public ConnectionEventArgs(T element, bool isUnsolicited)
            : base(element)
        {
            IsUnsolicited = isUnsolicited;
        }
    }
}
