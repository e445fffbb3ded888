using System;
using System.Collections.Generic;
using System.ComponentModel;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections
{
    /// <summary>
    /// An collection variable wrapper that can be treated in a thread-safe way.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class ThreadSafeCollection<T> : ThreadSafeEnumerable<T>, IThreadSafeCollection<T>
    {
        /// <summary>
        /// The typed field and base.Items are kept in step by the setter below, so enumeration in
        /// the base class sees the same instance.
        /// </summary>
        private ICollection<T> _items;

        /// <summary>
        /// Gets or sets the list containing the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        protected ICollection<T> Items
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

        /// <summary>
        /// Occurs when the list changes or an item in the list changes.
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        protected override void InitalizeItemsList()
        {
            Items = new List<T>();
        }

        #region ICollection<T>

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public virtual void Add(T item)
        {
            this.ExecuteSafeWrite(() => Items.Add(item));
        }

        /// <summary>
        /// Adds the given range.
        /// </summary>
        /// <param name="items">The items.</param>
        public void AddRange(IEnumerable<T> items)
        {
            this.ExecuteSafeWrite(() => UnlockedAddRange(items));
        }

        private void UnlockedAddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Items.Add(item);
            }
        }

        /// <summary>
        /// Clears this collection.
        /// </summary>
        public virtual void Clear()
        {
            // Items.Clear is bound to the list that exists when Clear is called. A later
            // replacement of Items would not be cleared by this call.
            this.ExecuteSafeWrite(Items.Clear);
        }

        /// <summary>
        /// Determines whether the <see cref="BusinessEntities.Collections.ThreadSafeCollection&lt;T&gt;" /> contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public bool Contains(T item)
        {
            // According to the class remarks, reads marked NotInUI return default values on the UI
            // thread. For example, Count gives 0 and Contains gives false there.
            return this.ExecuteSafeReadNotInUI(() => Items.Contains(item));
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(T[] array, Int32 arrayIndex)
        {
            this.ExecuteSafeReadNotInUI(() => Items.CopyTo(array, arrayIndex));
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        /// <value>
        /// The items count.
        /// </value>
        public Int32 Count
        {
            get
            {
                return this.ExecuteSafeReadNotInUI(() => Items.Count);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public virtual Boolean Remove(T item)
        {
            return this.ExecuteSafeWrite(() => Items.Remove(item));
        }

        #endregion

        /// <summary>
        /// Always reports a Reset with index 0 rather than the specific change. Nothing in this
        /// class raises it. Subclasses call it.
        /// </summary>
        protected void RaiseListChanged()
        {
            if (ListChanged != null)
            {
                ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }
    }
}
