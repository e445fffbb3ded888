/*
 * Adds a ListChanged event and AddRange for several items to the thread-safe enumerable and
 * ICollection contracts.
 */
using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IThreadSafeCollection<T> : IThreadSafeEnumerable<T>, ICollection<T>, IEnumerable<T>, System.Collections.IEnumerable
    {
        event System.ComponentModel.ListChangedEventHandler ListChanged;

        void AddRange(IEnumerable<T> items);
    }
}
