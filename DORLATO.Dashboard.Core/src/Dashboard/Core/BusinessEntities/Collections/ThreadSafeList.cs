/*
 * A list whose reads go through ExecuteSafeReadNotInUI and whose writes go through
 * ExecuteSafeWrite. It exposes both IList<T> and the non-generic IList over one backing list.
 * Every insertion path (Add, Insert, IList.Add, IList.Insert) funnels into InsertUnlocked. When
 * SortComparer is set, InsertUnlocked ignores the requested index and places the item at its
 * ordered position. The Items setter keeps the typed list, the base class list and the non-generic
 * view pointing at the same object, so calls through either interface see the same contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections
{
    public class ThreadSafeList<T> : ThreadSafeCollection<T>, IThreadSafeList<T>, IList
    {
        #region Members

        private IList<T> _items;

        #endregion

        #region IThreadSafeList<T> Implementation

        /// <summary>
        /// Assigning here updates all three references in one step. ItemsList becomes null when the
        /// assigned list does not implement the non-generic IList, and then every IList and
        /// ICollection member that uses it would fail.
        /// </summary>
        protected IList<T> Items
        {
            get { return _items; }

            set 
            { 
                _items = value;
                base.Items = value;
                ItemsList = value as IList;
            }
        }

        private IList ItemsList { get; set; }

        /// <summary>
        /// Setting a comparer does not reorder items already in the list; call Sort for that. Later
        /// insertions are placed in order.
        /// </summary>
        public IComparer<T> SortComparer { get; set; }

        /// <summary>
        /// A plain List&lt;T&gt; is needed because InternalSort only sorts when the backing list is
        /// a List&lt;T&gt;.
        /// </summary>
        protected override void InitalizeItemsList()
        {
            Items = new List<T>();
        }
        #endregion

        public int IndexOf(T item)
        {
            return this.ExecuteSafeReadNotInUI(() => Items.IndexOf(item));
        }

        public override void Add(T item)
        {
            // -1 asks InsertUnlocked to append, unless a comparer chooses an ordered position.
            this.ExecuteSafeWrite(() => InsertUnlocked(-1, item));
        }

        /// <summary>
        /// With SortComparer set, the index argument is ignored and the item goes to its ordered
        /// position.
        /// </summary>
        public virtual void Insert(int index, T item)
        {
            this.ExecuteSafeWrite(() => InsertUnlocked(index, item));
        }

        public virtual void RemoveAt(int index)
        {
            this.ExecuteSafeWrite(() => Items.RemoveAt(index));
        }

        public virtual T this[int index]
        {
            get
            {
                return this.ExecuteSafeReadNotInUI(() => Items[index]);
            }
            set
            {
                this.ExecuteSafeWrite(() => Items[index] = value);
            }
        }

        public void Sort()
        {
            this.ExecuteSafeWrite(() => InternalSort());             
        }

        #region IList Members

        int System.Collections.IList.Add(object value)
        {
            // Returns the position where the item actually landed, which can differ from the end
            // when a comparer is set. A value of the wrong type makes the cast throw
            // InvalidCastException.
            return this.ExecuteSafeWrite(() => InsertUnlocked(-1, (T)value));
        }

        bool System.Collections.IList.Contains(object value)
        {
            return this.ExecuteSafeReadNotInUI(() => ItemsList.Contains(value));
        }

        int System.Collections.IList.IndexOf(object value)
        {
            return this.ExecuteSafeReadNotInUI(() => ItemsList.IndexOf(value));
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            this.ExecuteSafeWrite(() => InsertUnlocked(index, (T)value));
        }

        bool System.Collections.IList.IsFixedSize
        {
            get { return this.ExecuteSafeReadNotInUI(() => ItemsList.IsFixedSize); }
        }

        void System.Collections.IList.Remove(object value)
        {
            this.ExecuteSafeWrite(() => ItemsList.Remove(value));
        }

        object System.Collections.IList.this[int index]
        {
            get
            {
                return this.ExecuteSafeReadNotInUI(() => ItemsList[index]);
            }
            set
            {
                this.ExecuteSafeWrite(() => ItemsList[index] = value);
            }
        }

        #endregion

        #region ICollection Members

        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            this.ExecuteSafeReadNotInUI(() => ItemsList.CopyTo(array, index));
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return this.ExecuteSafeReadNotInUI(() => ItemsList.IsSynchronized); }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get { return this.ExecuteSafeReadNotInUI(() => ItemsList.SyncRoot); }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Does nothing unless the backing list is a List&lt;T&gt; and a comparer is set.
        /// List&lt;T&gt;.Sort is not stable, so equal items may change their relative order.
        /// </summary>
        protected virtual void InternalSort()
        {
            var list = ItemsList as List<T>;
            if (list != null && SortComparer != null)
            {
                list.Sort(SortComparer);
            }
        }

        /// <summary>
        /// Resolves the target index before inserting, for example with no comparer on three items:
        /// -1 becomes 3, which appends. An explicit index passes through unchanged, and
        /// Items.Insert checks its range.
        /// </summary>
        protected virtual int InsertUnlocked(int index, T item)
        {
            if (SortComparer != null)
            {
                index = GetOrderedIndex(item);
            }
            else if(index == -1)
            {
                index = Items.Count;
            }

            Items.Insert(index, item);
            return index;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Linear scan that returns the first position whose element compares greater than or equal
        /// to the item, so a new item goes before any equal ones. For example, with [1,3,5] and
        /// item 3 the scan stops at index 1, giving [1,3,3,5]. A null item, or one larger than all
        /// the others, goes to the end.
        /// </summary>
        private int GetOrderedIndex(T item)
        {
            if (item != null)
            {
                for (var index = 0; index < Items.Count; index++)
                {
                    if (SortComparer.Compare(item, Items[index]) <= 0)
                    {
                        return index;
                    }
                }
            }
            return Items.Count;
        }

        #endregion
    }
}
