using System.Collections.Generic;

namespace DORLATO.DashBoard.Core.EventArguments
{
    /// <summary>
    /// Old and New are the names the newer code uses for the two lists: Old is RemovedElements,
    /// New is NewElements (the same list instances).
    /// </summary>
    public partial class ElementsChangedEventArgs<T>
    {
        public IList<T> Old
        {
            get { return RemovedElements; }
        }

        public IList<T> New
        {
            get { return NewElements; }
        }
    }
}
