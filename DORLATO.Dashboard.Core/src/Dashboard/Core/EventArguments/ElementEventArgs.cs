namespace DORLATO.DashBoard.Core.EventArguments
{
    using System;

    /// <summary>
    /// Advanced containing event args implementation.
    /// Event handlers can mark element as handled and event invoker can react on this.
    /// </summary>
    public partial class ElementEventArgs<T> : EventArgs
    {
        /// <summary>
        /// The element that has been passed as a value to event.
        /// Can be modified.
        /// </summary>
        public T Element { get; set; }
        
        /// <summary>
        /// Indicates whether the current element has been handled by event and need not to be handled.
        /// </summary>
        public bool Handled { get; set; }
    }
}
