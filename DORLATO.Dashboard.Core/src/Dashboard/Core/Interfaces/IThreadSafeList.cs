/*
 * Adds a settable SortComparer and a Sort call to the thread-safe collection and IList contracts.
 */
using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IThreadSafeList<T> : IThreadSafeCollection<T>, IThreadSafeEnumerable<T>, IList<T>, ICollection<T>, IEnumerable<T>, System.Collections.IEnumerable
    {
        IComparer<T> SortComparer { get; set; }

        void Sort();
    }
}
