using System;

namespace DORLATO.Dashboard.Core.EventArguments
{
    //summary	
    //	This object encapsulates two elements.
    //	The typical situation is and old/new pair.
    //
    public class ElementChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Either value may be default when only one side of the change exists.
        /// </summary>
        public T Old { get; set; }
        public T New { get; set; }

        public ElementChangedEventArgs() { }
    }
}
