/*
 * Event data listing elements added and removed. Both lists start empty, and only derived classes
 * can replace them.
 */
using System;
using System.Collections.Generic;

namespace DORLATO.DashBoard.Core.EventArguments
{
    public partial class ElementsChangedEventArgs<T> : EventArgs
    {
        public IList<T> NewElements { get; protected set; }
        public IList<T> RemovedElements { get; protected set; }

        public ElementsChangedEventArgs()
        {
            NewElements = new List<T>();
            RemovedElements = new List<T>();
        }
    }
}
