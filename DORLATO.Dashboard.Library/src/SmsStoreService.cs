/*
 * Keeps the current SIM's SMS store (inbox, outbox, sent, draft and deleted groups) in step with
 * an SMS helper that polls, sends and reports messages, and re-raises the helper's activity as
 * cancellable preview events and plain events. Incoming batches arrive through OnNewSms, which
 * files new messages into groups, saves the repositories and pushes a per-batch summary onto a
 * thread-safe stack. A separate global notification drains and merges that stack under a write
 * lock, then raises the received and warn events on a background task. Initialize must run after
 * SmsStoreHelper, SimRepositoriesService and the operator configuration service are assigned,
 * because it subscribes to the helper and the handlers use all three. Sending, deleting, restoring
 * and drafting move SMS objects between groups through AddSms and then save the repositories.
 */
using System.Collections;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.EventArguments;
using System;
using DORLATO.Dashboard.Core.Common;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Library
{
    internal sealed class SmsStoreService :
        DORLATO.Dashboard.Core.Library.RefreshService,
        ISmsStoreService
    {
        private IOperatorConfigurationService operatorConfigurationService;
        /// <summary>
        /// Holds one summary per received batch until OnSmsNotification drains it, so several
        /// fetches between two global notifications are reported as one merged event.
        /// </summary>
        private IThreadSafeStack<SmsNotificationEventArgs> smsNotifications;
        public SmsStoreService()
        {
            // The stack is created here so that it exists before Initialize subscribes OnNewSms,
            // which pushes onto it.
            SetNotificationStack(DORLATO.DashBoard.Core.Factory.Instance.Lists.CreateThreadSafeStack<SmsNotificationEventArgs>(false, false));
        }
        public override string FriendlyName
        {
            get
            {
                return StringResolver.GetString(-940362010);
            }
        }
        public ISimHelper SimHelper
        {
            get;
            set;
        }
        public ISmsStoreHelper SmsStoreHelper
        {
            get;
            set;
        }
        public ISimRepositoriesService SimRepositoriesService
        {
            get;
            set;
        }
        public IOperatorConfigurationService GetOperatorConfigurationService()
        {
            return this.operatorConfigurationService;
        }
        /// <summary>
        /// Must be set before Initialize, because BuildSmsNotificationEventArgs and CanReply call
        /// Current on this service without checking it for null.
        /// </summary>
        public void SetOperatorConfigurationService(IOperatorConfigurationService value)
        {
            this.operatorConfigurationService = value;
        }
        /// <summary>
        /// Nothing is stored locally; the interval lives on the helper, so SmsStoreHelper must be
        /// assigned before this property is read or written.
        /// </summary>
        public TimeSpan RefreshInterval
        {
            get
            {
                return this.SmsStoreHelper.Interval;
            }
            set
            {
                this.SmsStoreHelper.Interval = value;
            }
        }
        protected IThreadSafeStack<SmsNotificationEventArgs> GetNotificationStack()
        {
            return this.smsNotifications;
        }
        private void SetNotificationStack(IThreadSafeStack<SmsNotificationEventArgs> value)
        {
            this.smsNotifications = value;
        }
        public event EventHandler<CancelElementEventArgs<Sms>> PreviewReceivedSms;
        public event EventHandler<ElementEventArgs<Sms>> ReceivedSms;
        public event EventHandler<ElementEventArgs<Sms>> WarnSms;
        public event EventHandler<SmsNotificationEventArgs> SmsNotification;
        public event EventHandler<CancelElementEventArgs<Sms>> PreviewSentSms;
        public event EventHandler<ElementEventArgs<Sms>> SentSms;
        public event EventHandler<CancelElementEventArgs<Sms>> PreviewUnsentSms;
        public event EventHandler<ElementEventArgs<Sms>> UnsentSms;
        public event EventHandler<ElementEventArgs<Sms>> SmsDraft;
        public event EventHandler<ElementEventArgs<Sms>> AddingSmsToSet;
        public event EventHandler<ElementEventArgs<int>> SmsRestored;
        public event EventHandler<ElementEventArgs<int>> SmsSoftDeleted;
        public event EventHandler<ElementEventArgs<int>> SmsHardDeleted;
        /// <summary>
        /// The helper is initialized before its events are subscribed. Each call adds the handlers
        /// again, so calling this twice would handle every helper event twice.
        /// </summary>
        public void Initialize()
        {
            SmsStoreHelper.Initialize();
            SmsStoreHelper.GlobalNewSmsNotification += this.OnSmsNotification;
            SmsStoreHelper.NewSms += this.OnNewSms;
            SmsStoreHelper.SmsSent += this.OnSmsSent;
            SmsStoreHelper.SmsUnsent += this.OnSmsUnsent;
        }
        /// <summary>
        /// A handler can veto the whole step through PreviewSentSms. Without a current SIM
        /// repository the message is not moved and SentSms is not raised. The repositories are not
        /// saved here.
        /// </summary>
        private void OnSmsSent(Object sender, ElementEventArgs<Sms> args)
        {
            if (this.PreviewSentSms != null)
            {
                CancelElementEventArgs<Sms> cancelArgs = new CancelElementEventArgs<Sms>(args.Element);
                this.PreviewSentSms(this, cancelArgs);
                if (cancelArgs.Cancel)
                {
                    return;
                }
            }
            if (this.SimRepositoriesService.Current == null)
            {
                return;
            }
            SmsStore store = this.SimRepositoriesService.Current.SmsStore;
            store.Outbox.SmsCollection.Remove(args.Element);
            args.Element.IsRead = true;
            // A message sent in several parts is reported once per part; only the first report
            // adds it to Sent, and later reports find that stored instance, so three reports raise
            // SentParts by three on one object.
            Sms sms;
            if (!FindSms(args.Element, store.Sent, out sms))
            {
                sms = args.Element;
                this.AddSms(sms, store.Sent, false);
            }
            ++sms.SentParts;
            if (this.SentSms != null)
            {
                this.SentSms(this, args);
            }
        }
        /// <summary>
        /// Only relays the report; the message stays in the Outbox where SendSms placed it.
        /// </summary>
        private void OnSmsUnsent(Object sender, ElementEventArgs<Sms> args)
        {
            if (this.PreviewUnsentSms != null)
            {
                CancelElementEventArgs<Sms> cancelArgs = new CancelElementEventArgs<Sms>(args.Element);
                this.PreviewUnsentSms(this, cancelArgs);
                if (cancelArgs.Cancel)
                {
                    return;
                }
            }
            if (this.UnsentSms != null)
            {
                this.UnsentSms(this, args);
            }
        }
        /// <summary>
        /// The repositories are saved even when the batch adds nothing; a summary is pushed only
        /// when at least one new message was stored.
        /// </summary>
        private void OnNewSms(object sender, NewSmsEventArgs args)
        {
            SmsNotificationEventArgs notifications = this.BuildSmsNotificationEventArgs(args);
            this.SimRepositoriesService.SaveRepositories();
            if (notifications.SmsDictionary.Count > 0)
            {
                this.GetNotificationStack().Push(notifications);
            }
        }
        private void OnSmsNotification(Object sender, EventArgs args)
        {
            // Draining under a write lock keeps a concurrent OnNewSms push from landing between
            // the pops; whatever is pushed after the drain waits for the next notification.
            SmsNotificationEventArgs notifications = this.GetNotificationStack().ExecuteLocked(
                LockType.Write,
                this.Concatenate
            );
            if (notifications.SmsDictionary.Count > 0)
            {
                // The events are raised off the notifying thread, so slow subscribers do not block
                // the helper; the merged summary is captured by the delegate.
                this.TaskManager.ExecuteBackground(
                    delegate
                    {
                        this.RaiseNewSmsEvents(notifications);
                    }
                );
            }
        }
        /// <summary>
        /// Builds the summary for one fetched batch and stores its new messages as a side effect.
        /// Containers are walked from last to first because AddSms inserts at index 0: for
        /// containers A, B, C the inserts are C, B, A, leaving A, B, C at the top in batch order.
        /// </summary>
        private SmsNotificationEventArgs BuildSmsNotificationEventArgs(NewSmsEventArgs args)
        {
            SmsNotificationEventArgs notifications = new SmsNotificationEventArgs();
            IList<string> silentSenders = null;
            if (this.GetOperatorConfigurationService().Current != null)
            {
                // Messages from these numbers are neither stored nor counted nor announced.
                silentSenders = this.GetOperatorConfigurationService().Current.SmsConfiguration.SilentSenders;
            }
            for (Int32 i = args.Containers.Count - 1; i >= 0; --i)
            {
                SmsContainer container = args.Containers[i];
                if (this.PreviewReceivedSms != null)
                {
                    CancelElementEventArgs<Sms> cancelArgs = new CancelElementEventArgs<Sms>(container.Sms);
                    this.PreviewReceivedSms(this, cancelArgs);
                    if (cancelArgs.Cancel)
                    {
                        continue;
                    }
                }
                if (silentSenders == null || !silentSenders.Contains(container.Sms.User.Number))
                {
                    // A cancelled preview or a missing repository skips only this container; the
                    // rest of the batch is still processed.
                    if (this.SimRepositoriesService.Current == null)
                    {
                        continue;
                    }
                    Sms sms = container.Sms;
                    // Without a current SIM repository nothing is stored, as in OnSmsSent.
                    SmsStore store = this.SimRepositoriesService.Current.SmsStore;
                    // Unread and Read states both resolve to the Inbox; states FindSmsGroup does
                    // not list fall back to the Inbox passed here.
                    ISmsGroup group = this.FindSmsGroup(container.State, store.Inbox);
                    Sms foundSms;
                    // A message already in its target group or in Deleted only has its containers
                    // refreshed and is not counted, so a deleted message is not brought back by a
                    // later fetch.
                    if (FindSms(sms, group, out foundSms) || FindSms(sms, store.Deleted, out foundSms))
                    {
                        foundSms.Containers = sms.Containers;
                    }
                    else
                    {
                        // Counter choice, traced: a Read container counts as Imported; an unread
                        // one whose FetchId differs from the batch's FetchId counts as Updated; an
                        // unread one from this fetch counts as Unread.
                        if (container.State == SmsState.Read)
                        {
                            ++notifications.Imported;
                        }
                        else if (sms.FetchId != args.FetchId)
                        {
                            ++notifications.Updated;
                        }
                        else
                        {
                            ++notifications.Unread;
                        }
                        notifications.SmsDictionary.Add(container, sms);
                        // Duplicates were already ruled out by the two lookups above, so AddSms is
                        // told not to check again.
                        this.AddSms(sms, group, false);
                    }
                }
            }
            return notifications;
        }
        /// <summary>
        /// Returns the instance already held in the group rather than the argument, so callers
        /// update the stored object; the match uses the collection's IndexOf and so the Sms type's
        /// own equality.
        /// </summary>
        private static Boolean FindSms(Sms sms, ISmsGroup group, out Sms foudSms)
        {
            Int32 index = group.SmsCollection.IndexOf(sms);
            if (index == -1)
            {
                foudSms = null;
                return false;
            }
            else
            {
                foudSms = group.SmsCollection[index];
                return true;
            }
        }
        /// <summary>
        /// Runs inside the lock taken by ExecuteLocked. Counters are summed across all pending
        /// batches, e.g. batches with 2 and 3 Unread give 5. Dictionary entries are merged by
        /// container key, and since the stack pops newest first, an older batch's value overwrites
        /// a newer one for the same key.
        /// </summary>
        private SmsNotificationEventArgs Concatenate()
        {
            SmsNotificationEventArgs notificationsToBeSent = new SmsNotificationEventArgs();
            SmsNotificationEventArgs notifications;
            while (this.GetNotificationStack().TryPop(out notifications))
            {
                notificationsToBeSent.Unread += notifications.Unread;
                notificationsToBeSent.Imported += notifications.Imported;
                notificationsToBeSent.Updated += notifications.Updated;
                foreach (var de in notifications.SmsDictionary)
                {
                    notificationsToBeSent.SmsDictionary[de.Key] = de.Value;
                }
            }
            return notificationsToBeSent;
        }
        /// <summary>
        /// The merged summary is raised once before the per-message events.
        /// </summary>
        private void RaiseNewSmsEvents(SmsNotificationEventArgs notifications)
        {
            if (this.SmsNotification != null)
            {
                this.SmsNotification(this, notifications);
            }
            List<string> importantSenders = null;
            if (
                this.GetOperatorConfigurationService() != null &&
                this.GetOperatorConfigurationService().Current != null
            )
            {
                importantSenders = this.GetOperatorConfigurationService().Current.SmsConfiguration.ImportantSenders;
            }
            // One args object is reused for every message, so a handler that keeps the reference
            // will later see a different Element.
            ElementEventArgs<Sms> args = new ElementEventArgs<Sms>();
            // Despite its name this list stores message texts: WarnSms fires once per distinct
            // text from an important sender in this batch, so two identical texts from that sender
            // give two ReceivedSms events but one WarnSms.
            List<string> warnedSenders = new List<string>();
            foreach (var entry in notifications.SmsDictionary.Values)
            {
                args.Element = entry;
                if (this.ReceivedSms != null)
                {
                    this.ReceivedSms(this, args);
                }
                if (
                    this.WarnSms != null &&
                    importantSenders != null &&
                    importantSenders.Count > 0 &&
                    importantSenders.Contains(entry.User.Number) &&
                    !warnedSenders.Contains(entry.Message)
                )
                {
                    this.WarnSms(this, args);
                    warnedSenders.Add(entry.Message);
                }
            }
        }
        /// <summary>
        /// Requires a current SIM repository; it is called only after that has been checked.
        /// </summary>
        private ISmsGroup FindSmsGroup(SmsState state, ISmsGroup sourceGroup)
        {
            SmsStore store = this.SimRepositoriesService.Current.SmsStore;
            switch (state)
            {
                case SmsState.Unread:
                case SmsState.Read:
                    return store.Inbox;
                case SmsState.Unsent:
                    return store.Outbox;
                case SmsState.Sent:
                    return store.Sent;
                case SmsState.Draft:
                    return store.Draft;
                default:
                    return sourceGroup;
            }
        }
        /// <summary>
        /// Places a message at the top of a group, so each group is ordered newest first.
        /// AddingSmsToSet is raised before the insertion, while CurrentGroup still points at the
        /// previous group.
        /// </summary>
        private void AddSms(Sms sms, ISmsGroup group, Boolean preventDublications)
        {
            if (preventDublications && group.SmsCollection.Contains(sms))
            {
                return;
            }
            if (this.AddingSmsToSet != null)
            {
                this.AddingSmsToSet(
                    this,
                    new ElementEventArgs<Sms>(sms)
                );
            }
            // When the target group's Reference is 4, the message keeps whatever GroupReference it
            // already had, such as the one DeleteSms assigns; for every other group the reference
            // follows the group.
            if (group.Reference != 4)
            {
                sms.GroupReference = group.Reference;
            }
            sms.CurrentGroup = group;
            group.SmsCollection.Insert(0, sms);
        }
        public override void RefreshImmediatly(Boolean async)
        {
            this.SmsStoreHelper.RefreshImmediatly(async);
        }
        protected override void DoWork()
        {
            this.SmsStoreHelper.Refresh();
        }
        /// <summary>
        /// Sends SMS
        /// </summary>
        /// <param name="sms">The Sms object.</param>
        public void SendSms(Sms sms)
        {
            // Checked before anything is changed, so a refused send leaves the draft and the store
            // untouched.
            if (DORLATO.Dashboard.Library.Properties.SimSettings.Default.UserCannotSendSms)
            {
                throw new UnauthorizedAccessException();
            }
            sms.DateTimeOffSet = DateTimeWithTimeZone.Now;
            // Assumes a current SIM repository. The message is moved from Draft to Outbox before
            // the helper sends it; OnSmsSent later takes it out of the Outbox.
            SmsStore store = this.SimRepositoriesService.Current.SmsStore;
            store.Draft.SmsCollection.Remove(sms);
            this.AddSms(sms, store.Outbox, true);
            this.SmsStoreHelper.SendSms(sms);
            this.SimRepositoriesService.SaveRepositories();
        }
        /// <summary>
        /// Either soft or hard deletes a sms based on the source ISmsGroup
        /// </summary>
        /// <param name="sender">The type of group from where the sms is deleted</param>
        /// <param name="smss">Smss to delete</param>
        public void DeleteSms(ISmsGroup sender, System.Collections.Generic.IEnumerable<Sms> smss)
        {
            // A message not yet in Deleted is soft-deleted by moving it there; one already in
            // Deleted is hard-deleted through the helper. Deleting two inbox messages and one from
            // Deleted gives softDeleted 2 and hardDeleted 1, and raises both events once each
            // after saving.
            Int32 hardDeleted = 0, softDeleted = 0;
            if (this.SimRepositoriesService.Current == null)
            {
                return;
            }
            ISmsGroup deletedGroup = this.SimRepositoriesService.Current.SmsStore.Deleted;
            foreach (Sms sms in smss)
            {
                // The source group's reference is recorded first so RestoreSms can later find the
                // group to put the message back into.
                sms.GroupReference = sender.Reference;
                if (!deletedGroup.SmsCollection.Contains(sms))
                {
                    ++softDeleted;
                    this.AddSms(sms, deletedGroup, false);
                }
                else
                {
                    this.SmsStoreHelper.DeleteSms(sms);
                    ++hardDeleted;
                }
                // Runs in both branches, so a hard-deleted message also leaves the group it was
                // deleted from.
                sender.SmsCollection.Remove(sms);
            } // foreach
            this.SimRepositoriesService.SaveRepositories();
            if (hardDeleted > 0 && this.SmsHardDeleted != null)
            {
                this.SmsHardDeleted(this, new ElementEventArgs<System.Int32>(hardDeleted));
            }
            if (softDeleted > 0 && this.SmsSoftDeleted != null)
            {
                this.SmsSoftDeleted(this, new ElementEventArgs<System.Int32>(softDeleted));
            }
        }
        /// <summary>
        /// Undeletes Smss
        /// </summary>
        /// <param name="smss">Smss to undelete</param>
        public void RestoreSms(System.Collections.Generic.IEnumerable<Sms> smss)
        {
            Int32 restored = 0;
            // Caches groups by reference so a batch of messages from the same group scans the
            // store's groups only once.
            IDictionary<Int32, ISmsGroup> tmpGroups = new Dictionary<Int32, ISmsGroup>();
            ISmsGroup group;
            foreach (Sms sms in smss)
            {
                group = this.FindGroup(
                    sms, tmpGroups
                );
                // Every message passed in is counted as restored, whether or not it was actually
                // in Deleted. A current SIM repository is assumed.
                this.AddSms(sms, group, false);
                SimRepositoriesService.Current.SmsStore.Deleted.SmsCollection.Remove(sms);
                ++restored;
            }
            this.SimRepositoriesService.SaveRepositories();
            if (restored > 0 && this.SmsRestored != null)
            {
                this.SmsRestored(this, new ElementEventArgs<System.Int32>(restored));
            }
        }
        /// <summary>
        /// Looks up the cached group first, then scans the store's groups for a matching Reference
        /// and caches the hit. A reference that matches no group sends the message to Draft, and
        /// such misses are not cached, so each one rescans.
        /// </summary>
        private ISmsGroup FindGroup(Sms sms, IDictionary<Int32, ISmsGroup> tmpGroups)
        {
            ISmsGroup group = this.SimRepositoriesService.Current.SmsStore.Draft;
            if (tmpGroups != null && tmpGroups.TryGetValue(sms.GroupReference, out group))
            {
            }
            else
            {
                foreach (SmsGroup grp in SimRepositoriesService.Current.SmsStore.SmsGroups)
                {
                    if (grp.Reference == sms.GroupReference)
                    {
                        tmpGroups.Add(sms.GroupReference, grp);
                        return grp;
                    }
                }
                group = SimRepositoriesService.Current.SmsStore.Draft;
            }
            return group;
        }
        /// <summary>
        /// Gets CharactersLeftInThisSms and NumberOfSms based on the input.
        /// </summary>
        /// <param name="message">The Message as of now.</param>
        /// <returns>A SmsLengthInfo object.</returns>
        public SmsLengthInfo GetMessageInfo(String message)
        {
            return this.SmsStoreHelper.GetMessageInfo(message);
        }
        public void AddDraft(Sms sms)
        {
            // Duplicates are not added twice, but SmsDraft is raised even when the message was
            // already in Draft.
            this.AddSms(sms, this.SimRepositoriesService.Current.SmsStore.Draft, true);
            if (this.SmsDraft != null)
            {
                this.SmsDraft(this, new ElementEventArgs<Sms>(sms));
            }
        }
        public Boolean CanReply(Sms sms)
        {
            // Reply is refused for network-specific numbers and for important senders, and also
            // whenever no operator configuration or ImportantSenders list is available.
            return sms != null &&
                sms.User != null &&
                sms.User.NumberType != SmsNumberType.NetworkSpecific && 
                this.GetOperatorConfigurationService().Current != null &&
                this.GetOperatorConfigurationService().Current.SmsConfiguration.ImportantSenders != null &&
                !this.GetOperatorConfigurationService().Current.SmsConfiguration.ImportantSenders.Contains(sms.User.Number);
        }
        protected override void OnStarted()
        {
            // The helper is started before its center number is assigned, and the base class is
            // told last.
            this.SmsStoreHelper.Start();
            this.SmsStoreHelper.CenterNumber = this.GetCenterNumber();
            base.OnStarted();
        }
        protected override void OnSuspended()
        {
            this.SmsStoreHelper.Suspend();
            base.OnSuspended();
        }
        protected override void OnStopped()
        {
            this.SmsStoreHelper.Stop();
            base.OnStopped();
        }
        /// <summary>
        /// Sets the center number.
        /// </summary>
        /// <param name="centerNumber">The new center number.</param>
        public void SetCenterNumber(SmsNumber centerNumber)
        {
            // The number is stored only when a SIM repository exists; the helper then receives the
            // number GetCenterNumber resolves, so passing null with a repository present lets the
            // helper fall back to the operator or SIM value.
            if (SimRepositoriesService.Current != null)
            {
                SimRepositoriesService.Current.SmsCenterNumber = centerNumber;
                SimRepositoriesService.SaveRepositories();
            }
            this.SmsStoreHelper.CenterNumber = this.GetCenterNumber();
        }
        /// <summary>
        /// Gets the center number.
        /// </summary>
        /// <returns>SmsNumberObject.</returns>
        public SmsNumber GetCenterNumber()
        {
            // Precedence: the number saved for the current SIM, then the operator configuration's
            // number, then the SIM's own number when the SIM is ready, and finally an empty
            // SmsNumber, so callers never receive null.
            if (
                this.SimRepositoriesService != null &&
                this.SimRepositoriesService.Current != null &&
                this.SimRepositoriesService.Current.SmsCenterNumber != null
            )
            {
                return this.SimRepositoriesService.Current.SmsCenterNumber;
            }
            if (
                this.GetOperatorConfigurationService() != null &&
                this.GetOperatorConfigurationService().Current != null &&
                this.GetOperatorConfigurationService().Current.SmsConfiguration.CenterNumber != null
            )
            {
                return this.GetOperatorConfigurationService().Current.SmsConfiguration.CenterNumber;
            }
            if (this.SimHelper.IsReady)
            {
                return this.SimHelper.GetCenterNumber();
            }
            return new SmsNumber();
        }
        /// <summary>
        /// Exposes the base class's TaskManager through the interface; OnSmsNotification uses it to
        /// run event raising in the background.
        /// </summary>
        ITaskManager ISmsStoreService.TaskManager
        {
            get { return this.TaskManager; }
            set { this.TaskManager = value; }
        }
    }
}
