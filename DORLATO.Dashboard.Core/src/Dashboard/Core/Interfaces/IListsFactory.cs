/*
 * Factory for plain and thread-safe collections. Each thread-safe kind requires an observability
 * flag, and its background flag defaults to false.
 */
using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.Interfaces
{
    using System.Collections.ObjectModel;

    public interface IListsFactory
    {
        IList<T> CreateList<T>();

        IThreadSafeList<T> CreateThreadSafeList<T>(bool isObservable, bool isBackground = false);

        IThreadSafeDictionary<K, T> CreateThreadSafeDictionary<K, T>(bool isObservable, bool isBackground = false);

        IThreadSafeStack<T> CreateThreadSafeStack<T>(bool isObservable, bool isBackground = false);

        /// <summary>
        /// Wraps an existing sequence rather than creating an empty collection.
        /// </summary>
        IAtomicEnumerator<T> CreateMultipleReaderEnumerator<T>(IEnumerable<T> items);

        Collection<T> CreateCollection<T>();

        /// <summary>
        /// Returns the concrete ThreadSafeList of Sms rather than an interface, so callers get that
        /// class's full member set.
        /// </summary>
        BusinessEntities.Collections.ThreadSafeList<BusinessEntities.Sms> CreateSmsCollection();
    }
}
