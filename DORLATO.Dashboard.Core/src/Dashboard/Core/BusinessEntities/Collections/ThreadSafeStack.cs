/*
 * A last-in-first-out stack over a List<T> whose top is the last element. Push appends to the list
 * and Pop removes from the end, so neither shifts other elements. Peek and Count go through
 * ExecuteSafeReadNotInUI. Push, Pop, TryPop and Clear go through ExecuteSafeWrite. Peek and Pop on
 * an empty stack throw InvalidOperationException, while TryPop returns false instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections
{
    public class ThreadSafeStack<T> : ThreadSafeEnumerable<T>, IThreadSafeStack<T>
    {
        #region Members

        private List<T> _items;

        #endregion

        #region Properties

        /// <summary>
        /// The setter also assigns base.Items, so the base enumerable walks the same list.
        /// </summary>
        protected List<T> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                base.Items = value;
            }
        }

        #region IThreadSafeList<T> Implementation

        protected override void InitalizeItemsList()
        {
            Items = new List<T>();
        }

        #endregion
        

        public int Count
        {
            get { return this.ExecuteSafeReadNotInUI(() => Items.Count); }
        }


        #endregion

        #region IThreadSafeStack<T> Members

        public T Peek()
        {
            return this.ExecuteSafeReadNotInUI(() => PeekUnlocked());
        }

        public T Pop()
        {
            return this.ExecuteSafeWrite(() => PopUnlocked());
        }

        public bool TryPop(out T item)
        {
            T value = default(T);
            // A lambda cannot capture an out parameter, so a local receives the popped value and
            // is copied out afterwards.
            var result = this.ExecuteSafeWrite(() => TryPopuUnlocked(out value));
            item = value;
            return result;
        }

        public void Push(T item)
        {
            this.ExecuteSafeWrite(() => PushUnlocked(item));
        }

        public void Clear()
        {
            // The method group is bound to the list that Items holds at this moment.
            this.ExecuteSafeWrite(Items.Clear);
        }

        #endregion

        #region Private Methods

        private bool TryPopuUnlocked(out T item)
        {
            if (Items.Count > 0)
            {
                item = PopUnlocked();
                return true;
            }
            item = default(T);
            return false;
        }

        /// <summary>
        /// Throws on an empty stack. Otherwise it returns the last element without removing it.
        /// </summary>
        private T PeekUnlocked()
        {
            int count = Items.Count;

            if (count == 0)
            {
                throw new InvalidOperationException(ErrorMessages.EmptyStack);
            }

            return Items[count - 1];
        }

        private T PopUnlocked()
        {
            int count = Items.Count;

            if (count == 0)
            {
                throw new InvalidOperationException(ErrorMessages.EmptyStack);
            }

            T item = Items[count - 1];
            // Removing the final index shifts no other elements.
            Items.RemoveAt(count - 1);
            return item;

        }

        private void PushUnlocked(T item)
        {
            Items.Add(item);
        }

        #endregion
    }
}
