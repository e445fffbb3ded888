/*
 * The default list factory, which hands out a new, empty instance of each collection kind the
 * interface asks for.
 */
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.BusinessEntities;
using System.Collections.ObjectModel;

namespace DORLATO.Dashboard.Core
{
    public class ListsFactory:IListsFactory
    {
        #region IListsFactory Membres

        public IList<T> CreateList<T>()
        {
            return new List<T>();
        }

        /// <summary>
        /// The isObservable and isBackground flags are ignored here, and the dictionary and stack
        /// methods treat them the same way: each call returns a plain new instance.
        /// </summary>
        public IThreadSafeList<T> CreateThreadSafeList<T>(bool isObservable, bool isBackground)
        {
            return new ThreadSafeList<T>();
        }

        public IThreadSafeDictionary<K, T> CreateThreadSafeDictionary<K, T>(bool isObservable, bool isBackground)
        {
            return new ThreadSafeDictionary<K, T>();
        }

        public IThreadSafeStack<T> CreateThreadSafeStack<T>(bool isObservable, bool isBackground)
        {
            return new ThreadSafeStack<T>();
        }

        public Collection<T> CreateCollection<T>()
        {
            return new Collection<T>();
        }

        /// <summary>
        /// Returns the concrete ThreadSafeList type rather than an interface, which is the type
        /// SmsGroup.SmsCollection is declared with.
        /// </summary>
        public ThreadSafeList<Sms> CreateSmsCollection()
        {
            return new ThreadSafeList<Sms>();
        }

        /// <summary>
        /// Wraps the given sequence in a MultipleReaderEnumerator.
        /// </summary>
        public IAtomicEnumerator<T> CreateMultipleReaderEnumerator<T>(IEnumerable<T> items)
        {
            return new MultipleReaderEnumerator<T>(items);
        }

        #endregion
    }
}
