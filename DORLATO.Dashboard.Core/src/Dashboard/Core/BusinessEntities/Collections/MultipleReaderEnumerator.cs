using System.Collections.Generic;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections
{
    /// <summary>
    /// Gives an atomic enumeration based on a Volatile counter, allowing multiple threads to communicate through an Enumerator
    /// </summary>
    /// <remarks>This class is thread-safe</remarks>
    public class MultipleReaderEnumerator<T> : IAtomicEnumerator<T>
    {
        private readonly VolatileCounter VolatileIndex;
        private readonly IList<T> Items;

        public MultipleReaderEnumerator(IEnumerable<T> items)
        {
            VolatileIndex = new VolatileCounter();
            Items = new List<T>(items);
            Reset();
        }

        public bool TryGetNext(out T item)
        {
            // Every caller gets a distinct index, so each item is handed to exactly one thread.
            // Once the items are used up, TryGetNext keeps returning false until Reset.
            int index = VolatileIndex.Increment();
            if (index >= Items.Count)
            {
                item = default(T);
                return false;
            }
            item = Items[index];
            return true;
        }

        public void Reset()
        {
            VolatileIndex.Value = -1;
        }
    }
}
