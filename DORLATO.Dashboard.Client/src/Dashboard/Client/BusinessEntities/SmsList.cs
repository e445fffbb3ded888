using System.Collections.Generic;
using System.Collections.Specialized;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.CoreUI.Helpers;

namespace DORLATO.Dashboard.Client.BusinessEntities
{
    /// <summary>
    /// The SMS list of a folder in the client (ListsFactory.CreateSmsCollection): a thread-safe
    /// list that tells its observers, such as the chat view and the bound lists, which messages
    /// came and went. The change is raised after the list's lock is released, on the UI thread.
    /// </summary>
    internal class SmsList : ThreadSafeList<Sms>, INotifyCollectionChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public override void Add(Sms item)
        {
            base.Add(item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        public override void Insert(int index, Sms item)
        {
            base.Insert(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        public override bool Remove(Sms item)
        {
            bool removed = base.Remove(item);
            if (removed)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
            }
            return removed;
        }

        public override void RemoveAt(int index)
        {
            Sms item = this[index];
            base.RemoveAt(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
        }

        public override void Clear()
        {
            base.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
            {
                // The lists bound to it take their changes on the UI thread.
                UIInvoker.InvokeInApp(() => handler(this, e));
            }
        }
    }
}
