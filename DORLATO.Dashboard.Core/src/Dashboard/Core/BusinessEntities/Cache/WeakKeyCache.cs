using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities.Cache
{
    /// <summary>
    /// Keeps a value per key while the key itself is alive: keys are held weakly and compared by
    /// reference, so caching per-element state never keeps the element from being collected.
    /// Entries whose key has been collected are dropped when they are met.
    /// </summary>
    public class WeakKeyCache<TKey, TValue> : ICacheService<TKey, TValue>
        where TKey : class
    {
        private readonly object _syncRoot = new object();
        private readonly Dictionary<int, List<KeyValuePair<WeakElement<TKey>, TValue>>> _entries = new Dictionary<int, List<KeyValuePair<WeakElement<TKey>, TValue>>>();

        /// <summary>
        /// Replaces the value when the same key instance is already held.
        /// </summary>
        public void Set(TKey key, TValue value)
        {
            lock (_syncRoot)
            {
                int hash = RuntimeHelpers.GetHashCode(key);
                List<KeyValuePair<WeakElement<TKey>, TValue>> bucket;
                if (!_entries.TryGetValue(hash, out bucket))
                {
                    bucket = new List<KeyValuePair<WeakElement<TKey>, TValue>>();
                    _entries.Add(hash, bucket);
                }

                int index = IndexOf(bucket, key);
                var entry = new KeyValuePair<WeakElement<TKey>, TValue>(new WeakElement<TKey>(key), value);
                if (index >= 0)
                {
                    bucket[index] = entry;
                }
                else
                {
                    bucket.Add(entry);
                }
            }
        }

        public bool Remove(TKey inputElement)
        {
            lock (_syncRoot)
            {
                int hash = RuntimeHelpers.GetHashCode(inputElement);
                List<KeyValuePair<WeakElement<TKey>, TValue>> bucket;
                if (!_entries.TryGetValue(hash, out bucket))
                {
                    return false;
                }

                int index = IndexOf(bucket, inputElement);
                if (index >= 0)
                {
                    bucket.RemoveAt(index);
                }

                if (bucket.Count == 0)
                {
                    _entries.Remove(hash);
                }

                return index >= 0;
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            value = default(TValue);
            if (key == null)
            {
                return false;
            }

            lock (_syncRoot)
            {
                List<KeyValuePair<WeakElement<TKey>, TValue>> bucket;
                if (!_entries.TryGetValue(RuntimeHelpers.GetHashCode(key), out bucket))
                {
                    return false;
                }

                int index = IndexOf(bucket, key);
                if (index < 0)
                {
                    return false;
                }

                value = bucket[index].Value;
                return true;
            }
        }

        /// <summary>
        /// Visits the values whose key is still alive, outside the lock; the others are dropped.
        /// </summary>
        public void ForEachValidValue(Procedure<TValue> action)
        {
            var valid = new List<TValue>();
            lock (_syncRoot)
            {
                foreach (int hash in new List<int>(_entries.Keys))
                {
                    List<KeyValuePair<WeakElement<TKey>, TValue>> bucket = _entries[hash];
                    IndexOf(bucket, null);
                    if (bucket.Count == 0)
                    {
                        _entries.Remove(hash);
                        continue;
                    }

                    foreach (KeyValuePair<WeakElement<TKey>, TValue> entry in bucket)
                    {
                        valid.Add(entry.Value);
                    }
                }
            }

            foreach (TValue value in valid)
            {
                action(value);
            }
        }

        /// <summary>
        /// Finds the entry of this key instance in a bucket, dropping on the way the entries whose
        /// key is gone; with a null key it only drops them.
        /// </summary>
        private static int IndexOf(List<KeyValuePair<WeakElement<TKey>, TValue>> bucket, TKey key)
        {
            int found = -1;
            for (int index = bucket.Count - 1; index >= 0; index--)
            {
                TKey held;
                if (!bucket[index].Key.TryGetElement(out held))
                {
                    bucket.RemoveAt(index);
                    if (found > index)
                    {
                        found--;
                    }
                }
                else if (key != null && ReferenceEquals(held, key))
                {
                    found = index;
                }
            }

            return found;
        }
    }
}
