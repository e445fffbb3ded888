using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Threading;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.UI.Collections
{
    /// <summary>
    /// A thread-safe dictionary that tells bindings about its changes: after each change a Reset
    /// is raised on the UI thread at DispatcherPriority (a dictionary has no item positions to
    /// report).
    /// </summary>
    public class ThreadSafeObservableDictionary<K, T> : ThreadSafeDictionary<K, T>, IThreadSafeDictionary<K, T>, INotifyCollectionChanged
    {
        public ThreadSafeObservableDictionary()
        {
            DispatcherPriority = DispatcherPriority.Normal;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// The priority at which the change notifications run on the UI thread.
        /// </summary>
        public DispatcherPriority DispatcherPriority { get; set; }

        public override void Add(K key, T value)
        {
            base.Add(key, value);
            OnChanged();
        }

        public override void Add(KeyValuePair<K, T> item)
        {
            base.Add(item);
            OnChanged();
        }

        /// <summary>
        /// Raises one notification for the whole range.
        /// </summary>
        public new void AddRange(IEnumerable<KeyValuePair<K, T>> items)
        {
            base.AddRange(items);
            OnChanged();
        }

        public override bool Remove(K key)
        {
            bool removed = base.Remove(key);
            if (removed)
            {
                OnChanged();
            }

            return removed;
        }

        public override bool Remove(KeyValuePair<K, T> item)
        {
            bool removed = base.Remove(item);
            if (removed)
            {
                OnChanged();
            }

            return removed;
        }

        public override void Clear()
        {
            base.Clear();
            OnChanged();
        }

        public override T this[K key]
        {
            get { return base[key]; }
            set
            {
                base[key] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Raised after the lock is released; off the UI thread it is queued there, so it never
        /// waits for the UI.
        /// </summary>
        private void OnChanged()
        {
            RaiseListChanged();
            Dispatcher dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                RaiseCollectionChanged();
            }
            else
            {
                dispatcher.BeginInvoke(DispatcherPriority, new System.Action(RaiseCollectionChanged));
            }
        }

        private void RaiseCollectionChanged()
        {
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
