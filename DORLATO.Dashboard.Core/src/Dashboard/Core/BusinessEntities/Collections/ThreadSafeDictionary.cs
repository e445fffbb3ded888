using System.Collections.Generic;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections
{
    /// <summary>
    /// A <see cref="IDictionary&lt;TKey,TValue&gt;"/> variable wrapper that can be treated in a thread-safe way. 
    /// </summary>
    public class ThreadSafeDictionary<K, T>
        : ThreadSafeCollection<KeyValuePair<K, T>>, IThreadSafeDictionary<K, T>
    {
        /// <summary>
        /// The setter also assigns the collection-level Items, so the collection methods work on
        /// the same dictionary instance.
        /// </summary>
        private IDictionary<K, T> _items;

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        protected IDictionary<K, T> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                base.Items = value;
            }
        }

        protected override void InitalizeItemsList()
        {
            Items = new Dictionary<K, T>();
        }

        #region IDictionary

        /// <summary>
        /// Adds an element with the provided key and value to the dictionary.
        /// </summary>
        /// <param name="key">The object to use as the key of the element to add.</param>
        /// <param name="value">The object to use as the value of the element to add.</param>
        public virtual void Add(K key, T value)
        {
            this.ExecuteSafeWrite(() => Items.Add(key, value));
        }

        /// <summary>
        /// Determines whether the dictionary contains an element with the specified key.
        /// </summary>
        /// <param name="key">The key to locate in the dictionary.</param>
        /// <returns>
        ///   <c>true</c> if the dictionary contains an element with the key; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsKey(K key)
        {
            return this.ExecuteSafeReadNotInUI(() => Items.ContainsKey(key));
        }

        /// <summary>
        /// Keys is returned as a copy of the dictionary keys taken under the read lock.
        /// </summary>
        public ICollection<K> Keys
        {
            get
            {
                return this.ExecuteSafeReadEvenInUI(() => new List<K>(Items.Keys));
            }
        }

        /// <summary>
        /// Removes the element with the specified key from the dictionary.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        /// <returns>
        ///   <c>true</c> if the element is successfully removed; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool Remove(K key)
        {
            return this.ExecuteSafeWrite(() => Items.Remove(key));
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="value">When this method returns, the value associated with the specified key, if the key is found; otherwise, the default value for the type of the value parameter. This parameter is passed uninitialized.</param>
        /// <returns>
        ///   <c>true</c> if the object that implements <see cref="T:System.Collections.Generic.IDictionary`2"/> contains an element with the specified key; otherwise, <c>false</c>.
        /// </returns>
        public bool TryGetValue(K key, out T value)
        {
            T resultValue = default(T);
            // This read runs even on the UI thread, unlike the other reads. The out value goes
            // through a local because lambdas cannot capture out parameters.
            bool result = this.ExecuteSafeReadEvenInUI(() => Items.TryGetValue(key, out resultValue));
            value = resultValue;
            return result;
        }

        /// <summary>
        /// Values, like Keys, returns a copy taken under the read lock.
        /// </summary>
        public ICollection<T> Values
        {
            get
            {
                return this.ExecuteSafeReadEvenInUI(() => new List<T>(Items.Values));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Object"/> with the specified key.
        /// </summary>
        /// <value>
        /// The <see cref="System.Object"/>.
        /// </value>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public virtual T this[K key]
        {
            get
            {
                // A missing key throws KeyNotFoundException from inside the read lock.
                return this.ExecuteSafeReadNotInUI(() => Items[key]);
            }
            set
            {
                // The setter adds the key or overwrites its value. Unlike Add, a duplicate key
                // does not throw.
                this.ExecuteSafeWrite(() => Items[key] = value);
            }
        }

        #endregion
    }
}
