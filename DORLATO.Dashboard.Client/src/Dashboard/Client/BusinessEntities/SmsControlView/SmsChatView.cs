/*
 * Groups the SMS from a store's inbox, outbox and sent folders into conversations keyed by the
 * SmsNumber in each message's User. Sync rebuilds the dictionary and subscribes to each folder's
 * collection so later additions and removals update the matching conversation. Each conversation
 * list is sorted ascending by SmsSorter. Select chooses the conversation shown and the message to
 * read.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.BusinessEntities.SmsControlView
{
    public class SmsChatView : SmsReaderView
    {
        private KeyValuePair<SmsNumber, IThreadSafeList<Sms>> _selectedDiscussion;

        /// <summary>
        /// One entry per correspondent; a key exists only while its list has at least one message.
        /// </summary>
        public IThreadSafeDictionary<SmsNumber, IThreadSafeList<Sms>> Discussions { get; private set; }
        public SmsStore Store { get; private set; }

        public override bool ResendImmediatly { get { return true; } }

        public KeyValuePair<SmsNumber, IThreadSafeList<Sms>> SelectedDiscussion
        {
            get { return _selectedDiscussion; }
            set { SetProperty<KeyValuePair<SmsNumber, IThreadSafeList<Sms>>>("SelectedDiscussion", ref _selectedDiscussion, value); }
        }

        public override int Priority
        {
            get { return 0; }
        }

        #region De/Constructors
        public SmsChatView(SmsStore store)
        {
            Store = store;
            Discussions = Factory.Instance.Lists.CreateThreadSafeDictionary<SmsNumber, IThreadSafeList<Sms>>(true, false);
        }
        #endregion

        public void Sync()
        {
            // Clearing first lets the three folder passes rebuild every conversation from scratch.
            Discussions.Clear();

            Add(Store.Inbox);
            Add(Store.Outbox);
            Add(Store.Sent);
        }

        private void Add(ISmsGroup smsGroup)
        {
            ((INotifyCollectionChanged)smsGroup.SmsCollection).CollectionChanged += new NotifyCollectionChangedEventHandler(SmsChatView_CollectionChanged);
            smsGroup.SmsCollection.ForEach(Add);
        }

        private void Add(Sms sms)
        {
            IThreadSafeList<Sms> smsCollection;
            // The first message from a number creates its sorted list; later ones join it. For
            // example, two inbox SMS and one sent SMS with the same User end up in one list of
            // three.
            if (Discussions.TryGetValue(sms.User, out smsCollection) == false)
            {
                smsCollection = Factory.Instance.Lists.CreateSmsCollection();
                smsCollection.SortComparer = new SmsSorter()
                {
                    Direction = ListSortDirection.Ascending
                };

                Discussions.Add(sms.User, smsCollection);
            }

            smsCollection.Add(sms);
        }

        private void Remove(Sms sms)
        {
            IThreadSafeList<Sms> smsCollection;
            if (Discussions.TryGetValue(sms.User, out smsCollection))
            {
                smsCollection.Remove(sms);
                // Removing the last message of a conversation removes its key, so no empty
                // conversations remain.
                if (smsCollection.Count == 0)
                {
                    Discussions.Remove(sms.User);
                }
            }
        }

        private void SmsChatView_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove actions are handled; other actions such as Reset, Replace and
            // Move leave Discussions as it is.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (Object addedItem in e.NewItems)
                    {
                        Sms smsAdded = addedItem as Sms;
                        if (smsAdded != null)
                            Add(smsAdded);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (Object removedItem in e.OldItems)
                    {
                        Sms smsRemoved = removedItem as Sms;
                        if (smsRemoved != null)
                            Remove(smsRemoved);
                    }
                    break;
            }
        }

        public void Select(Sms sms)
        {
            IThreadSafeList<Sms> smsCollection;
            // When the message's number has a conversation, that conversation is selected and the
            // message becomes SmsToRead.
            if (sms != null && Discussions.TryGetValue(sms.User, out smsCollection))
            {
                SelectedDiscussion = new KeyValuePair<SmsNumber, IThreadSafeList<Sms>>(sms.User, smsCollection);
                SmsToRead = sms;
            }
            else
            {
                // Otherwise the first conversation in enumeration order is selected and SmsToRead
                // is left as it was; with no conversations nothing changes.
                foreach (KeyValuePair<SmsNumber, IThreadSafeList<Sms>> discussion in Discussions)
                {
                    SelectedDiscussion = discussion;
                    break;
                }
            }
        }

        /// <summary>
        /// Hashes through Store to match Equals, which treats views over the same store as equal.
        /// </summary>
        override public Int32 GetHashCode()
        {
            if (Store == null)
                return base.GetHashCode();

            return Store.GetHashCode();
        }

        override public Boolean Equals(Object obj)
        {
            SmsChatView smsGroupView = obj as SmsChatView;
            return smsGroupView != null && smsGroupView.Store == Store;
        }
    }
}
