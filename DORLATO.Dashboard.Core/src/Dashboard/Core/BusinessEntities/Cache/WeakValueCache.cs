/*
 * Keeps each value in a WeakElement under its key, in a dictionary guarded by one lock. Lookups
 * drop entries whose value is gone, and ForEachValidValue calls an action on the values that are
 * still alive.
 */
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities.Cache
{
    /// <summary>
    /// A cache that holds its values weakly: a value nobody else holds any more may be collected,
    /// and is then no longer found (the Light view keeps its command windows this way).
    /// </summary>
    public class WeakValueCache<TKey, TValue> : ICacheService<TKey, TValue>
        where TValue : class
    {
        private readonly object _syncRoot = new object();
        private readonly Dictionary<TKey, WeakElement<TValue>> _entries = new Dictionary<TKey, WeakElement<TValue>>();

        public void Set(TKey key, TValue value)
        {
            lock (_syncRoot)
            {
                // Replaces any entry that is already under the key.
                _entries[key] = new WeakElement<TValue>(value);
            }
        }

        public bool Remove(TKey inputElement)
        {
            lock (_syncRoot)
            {
                return _entries.Remove(inputElement);
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_syncRoot)
            {
                WeakElement<TValue> element;
                if (_entries.TryGetValue(key, out element) && element.TryGetElement(out value))
                {
                    return true;
                }

                // Reached when the key is absent or its value is gone, so a dead entry is dropped
                // here. Removing an absent key does nothing.
                _entries.Remove(key);
                value = null;
                return false;
            }
        }

        public void ForEachValidValue(Procedure<TValue> action)
        {
            // The live values are copied under the lock, and the action runs after the lock is
            // released. The action may therefore call Set or Remove without changing the
            // dictionary while it is being enumerated. The list also holds each value strongly
            // until the last call.
            var values = new List<TValue>();
            lock (_syncRoot)
            {
                foreach (WeakElement<TValue> element in _entries.Values)
                {
                    TValue value;
                    if (element.TryGetElement(out value))
                    {
                        values.Add(value);
                    }
                }
            }

            foreach (TValue value in values)
            {
                action(value);
            }
        }
    }
}
