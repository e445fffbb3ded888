using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Keeps values for Lifetime after they are set. A disabled cache keeps nothing: Set is
    /// ignored and lookups miss. Expired entries are dropped when they are met.
    /// </summary>
    internal sealed class CacheService<TKey, TValue> : ICacheService<TKey, TValue>
    {
        private readonly object syncRoot = new object();
        private readonly Dictionary<TKey, KeyValuePair<DateTime, TValue>> entries = new Dictionary<TKey, KeyValuePair<DateTime, TValue>>();

        /// <summary>
        /// How long a value stays valid.
        /// </summary>
        public TimeSpan Lifetime { get; set; }

        /// <summary>
        /// False (the default): nothing is kept.
        /// </summary>
        public bool Enabled { get; set; }

        public void Set(TKey key, TValue value)
        {
            if (!Enabled)
            {
                return;
            }

            lock (syncRoot)
            {
                entries[key] = new KeyValuePair<DateTime, TValue>(DateTime.UtcNow + Lifetime, value);
            }
        }

        public bool Remove(TKey inputElement)
        {
            lock (syncRoot)
            {
                return entries.Remove(inputElement);
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            value = default(TValue);
            if (!Enabled)
            {
                return false;
            }

            lock (syncRoot)
            {
                KeyValuePair<DateTime, TValue> entry;
                if (!entries.TryGetValue(key, out entry))
                {
                    return false;
                }

                if (entry.Key <= DateTime.UtcNow)
                {
                    entries.Remove(key);
                    return false;
                }

                value = entry.Value;
                return true;
            }
        }

        /// <summary>
        /// Runs the action on each value still valid, outside the lock.
        /// </summary>
        public void ForEachValidValue(Procedure<TValue> action)
        {
            var valid = new List<TValue>();
            lock (syncRoot)
            {
                DateTime now = DateTime.UtcNow;
                foreach (KeyValuePair<TKey, KeyValuePair<DateTime, TValue>> entry in new List<KeyValuePair<TKey, KeyValuePair<DateTime, TValue>>>(entries))
                {
                    if (entry.Value.Key > now)
                    {
                        valid.Add(entry.Value.Value);
                    }
                    else
                    {
                        entries.Remove(entry.Key);
                    }
                }
            }

            foreach (TValue value in valid)
            {
                action(value);
            }
        }

        /// <summary>
        /// Drops every entry.
        /// </summary>
        public void Clear()
        {
            lock (syncRoot)
            {
                entries.Clear();
            }
        }
    }
}
