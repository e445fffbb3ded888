/*
 * Hosts the SMS screen: it builds one view per SMS group of the current SIM repository's store,
 * plus a chat view, a new-message view and, when contacts are available, a phone contacts view,
 * and keeps that list in step with its services. Changes to the SMS store service, its current
 * repository or the contacts service's ready state all funnel into UpdateViews, which rebuilds the
 * candidate list and merges it into Views. Command handlers take either a view or a bare item
 * (Sms, PhoneContact, number string, chat discussion) as parameter and route the action to the
 * store service, the contacts view model or the new-message view. SelectedView changes are
 * recorded in PreviousView so that sending can return to where the user was.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DORLATO.Dashboard.Client.BusinessEntities.SmsControlView;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.ViewModel;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.UI.Controls;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Controls.SmsControls
{
    /// <summary>
    /// Interaction logic for SmsControl.xaml
    /// </summary>
    public partial class SmsControl: TSUserControl
    {
        #region Consts
        #endregion
        #region Fields
        /// <summary>
        /// Casts used with LoopUntilNot to pick the new-message and chat views out of Views; each
        /// returns null for any other view type.
        /// </summary>
        private static readonly Function<BaseSmsView, NewSmsView> getNewSmsView = e => e as NewSmsView;
        private static readonly Function<BaseSmsView, SmsChatView> getSmsChatView = e => e as SmsChatView;

        #endregion
        #region Properties

        public NewSmsView NewSmsView { get; set; }
        public SmsChatView ChatView { get; set; }

        /// <summary>
        /// Gates the New command: a store service alone is not enough, a current SIM repository
        /// must also exist.
        /// </summary>
        private bool IsSmsStoreServiceReady
        {
            get
            {
                return SmsStoreService != null && SmsStoreService.SimRepositoriesService.Current != null;
            }
        }

        public ISimService SimService
        {
            get { return (ISimService)GetValue(SimServiceProperty); }
            set
            {
                SetValue(SimServiceProperty, value);
            }
        }
        public IPhoneContactsService PhoneContactsService
        {
            get { return (IPhoneContactsService)GetValue(PhoneContactsServiceProperty); }
            set
            {
                SetValue(PhoneContactsServiceProperty, value);
            }
        }
        public ISmsStoreService SmsStoreService
        {
            get { return (ISmsStoreService)GetValue(SmsStoreServiceProperty); }
            set
            {
                SetValue(SmsStoreServiceProperty, value);
            }
        }

        /// <summary>
        /// Written only by SelectedViewChanged, so it always holds the view that was shown before
        /// the current one; SendSms_Executed returns there.
        /// </summary>
        public BaseSmsView PreviousView
        {
            get;
            private set;
        }

        public BaseSmsView SelectedView
        {
            get { return (BaseSmsView)GetValue(SelectedViewProperty); }
            set { SetValue(SelectedViewProperty, value); }
        }

        public IThreadSafeList<BaseSmsView> Views
        {
            get { return (IThreadSafeList<BaseSmsView>)GetValue(ViewsProperty); }
            set { SetValue(ViewsProperty, value); }
        }

        private PhoneContactsViewModel PhoneContactsViewModel { get; set; }
        #endregion
        #region Constructors
        public SmsControl()
        {
            InitializeComponent();
            // Views is created here rather than left to the dependency property default, so
            // UpdateViews always has a list to merge into.
            Views = Factory.Instance.Lists.CreateThreadSafeList<BaseSmsView>(true, false);
            Views.SortComparer = Comparer<BaseSmsView>.Default;
            // The contacts view model shares this control's TaskManager; its service is assigned
            // later in OnPhoneContactsServiceChanged.
            PhoneContactsViewModel = new PhoneContactsViewModel
            {
                TaskManager = TaskManager
            };
        }
        #endregion
        #region DpHandlers
        public static readonly DependencyProperty SimServiceProperty = DependencyProperty.Register("SimService", typeof(ISimService), typeof(SmsControl), new UIPropertyMetadata(null));

        public static readonly DependencyProperty SmsStoreServiceProperty = DependencyProperty.Register("SmsStoreService", typeof(ISmsStoreService), typeof(SmsControl), new UIPropertyMetadata(null, SmsStoreServiceChanged));
        public static readonly DependencyProperty PhoneContactsServiceProperty = DependencyProperty.Register("PhoneContactsService", typeof(IPhoneContactsService), typeof(SmsControl), new UIPropertyMetadata(null, PhoneContactsServiceChanged));

        public static readonly DependencyProperty SelectedViewProperty = DependencyProperty.Register("SelectedView", typeof(BaseSmsView), typeof(SmsControl), new UIPropertyMetadata(null, SelectedViewChanged));

        public static readonly DependencyProperty ViewsProperty = DependencyProperty.Register("Views", typeof(IList<BaseSmsView>), typeof(SmsControl), new UIPropertyMetadata(null));

        private static void PhoneContactsServiceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SmsControl smsControl = d as SmsControl;
            if (smsControl != null)
                smsControl.OnPhoneContactsServiceChanged(e.OldValue as IPhoneContactsService, e.NewValue as IPhoneContactsService);
        }
        private void OnPhoneContactsServiceChanged(IPhoneContactsService oldValue, IPhoneContactsService newValue)
        {
            // The view model gets the new service before UpdateViews, so the CanExecute check in
            // GetNewViews sees the view model already pointing at the new service.
            PhoneContactsViewModel.PhoneContactsService = newValue;
            UpdateViews();
            // Unhooking the old service stops it from triggering UpdateViews on this control after
            // it has been replaced; hooking the new one lets the contacts view appear or go away
            // as its ready state changes.
            if (oldValue != null)
                oldValue.ReadyStateChanged -= UpdateViewsEventHandler;
            if (newValue != null)
                newValue.ReadyStateChanged += UpdateViewsEventHandler;
        }
        /// <summary>
        /// Rebuilds the views for the new store service at once, then moves the
        /// CurrentRepositoryChanged subscription from the old service to the new one so a SIM
        /// switch also rebuilds them.
        /// </summary>
        private static void SmsStoreServiceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SmsControl smsControl = d as SmsControl;
            if (smsControl != null)
            {
                smsControl.UpdateViews();

                ISmsStoreService oldValue = e.OldValue as ISmsStoreService;
                if (oldValue != null)
                    oldValue.SimRepositoriesService.CurrentRepositoryChanged -= smsControl.UpdateViewsEventHandler;

                ISmsStoreService newValue = e.NewValue as ISmsStoreService;
                if (newValue != null)
                    newValue.SimRepositoriesService.CurrentRepositoryChanged += smsControl.UpdateViewsEventHandler;
            }
        }
        /// <summary>
        /// Only the old value is kept; the new one is already in SelectedView.
        /// </summary>
        private static void SelectedViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SmsControl smsControl = d as SmsControl;
            if (smsControl != null)
                smsControl.PreviousView = (BaseSmsView)e.OldValue;
        }
        private void UpdateViewsEventHandler(object sender, EventArgs e)
        {
            UpdateViews();
        }
        /// <summary>
        /// Builds a fresh candidate list, merges it into Views through ListsHelper.Update, and then
        /// refreshes the NewSmsView and ChatView shortcuts from the merged list, so they refer to
        /// whatever instances ended up in Views.
        /// </summary>
        private void UpdateViews()
        {
            IList<BaseSmsView> newViews = GetNewViews();

            ListsHelper.Update(Views, newViews, NewViewInitializer);

            NewSmsView = Views.LoopUntilNot(getNewSmsView, null);
            ChatView = Views.LoopUntilNot(getSmsChatView, null);
        }
        /// <summary>
        /// Initializer handed to ListsHelper.Update: chat views are synced with their store, other
        /// view types need no setup here.
        /// </summary>
        private void NewViewInitializer(BaseSmsView view)
        {
            SmsChatView chatView = view as SmsChatView;
            if (chatView != null)
                chatView.Sync();
        }
        /// <summary>
        /// Order of the list: chat view, new-message view, one SmsGroupView per group in store
        /// order, then the contacts view. For example, a store with four groups and a ready
        /// contacts model gives seven views; with no current store only the contacts view can
        /// appear, or nothing at all.
        /// </summary>
        private IList<BaseSmsView> GetNewViews()
        {
            List<BaseSmsView> smsGroupViewList = new List<BaseSmsView>();

            SmsStore store = GetCurrentStore();
            if (store != null)
            {
                SmsChatView smsChatView = new SmsChatView(store)
                {
                    SimService = SimService
                };
                smsGroupViewList.Add(smsChatView);


                NewSmsView newSmsView = new NewSmsView
                {
                    SimService = SimService
                };
                smsGroupViewList.Add(newSmsView);

                foreach (SmsGroup smsGroup in store.SmsGroups)
                {
                    SmsGroupView groupView = new SmsGroupView
                    {
                        Group = smsGroup,
                        SimService = SimService,
                        PhoneContactsService = PhoneContactsService
                    };
                    smsGroupViewList.Add(groupView);
                }
            }

            // The contacts view is added independently of the store, so contacts stay reachable
            // even with no SIM repository.
            if (PhoneContactsViewModel.CanExecute())
            {
                PhoneContactsView phoneContactsView = new PhoneContactsView
                {
                    SimService = SimService
                };
                smsGroupViewList.Add(phoneContactsView);
            }

            return smsGroupViewList;
        }
        #endregion
        #region CommandBindings
        /// <summary>
        /// New needs only a ready store service; it opens a blank message.
        /// </summary>
        private void New_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsSmsStoreServiceReady;
            e.Handled = true;
        }
        /// <summary>
        /// Three parameter shapes: a group view needs a replyable shown message and a group other
        /// than Outbox or Draft; a bare Sms only needs CanReplySms; any other parameter is enabled
        /// only if it is a PhoneContact, which starts a message to that contact.
        /// </summary>
        private void Reply_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SmsGroupView view = e.Parameter as SmsGroupView;
            if (view != null)
            {
                Sms sms = view.SmsToRead;

                e.CanExecute = CanReplySms(sms) && view.CurrentStore != null && view.Group != view.CurrentStore.Outbox && view.Group != view.CurrentStore.Draft;
            }
            else
            {
                Sms sms = e.Parameter as Sms;
                if (sms != null)
                {
                    e.CanExecute = CanReplySms(sms);
                }
                else
                {
                    e.CanExecute = (e.Parameter is PhoneContact);
                }
            }

            e.Handled = true;
        }
        private bool CanReplySms(Sms sms)
        {
            return SmsStoreService != null && SmsStoreService.CanReply(sms);
        }
        /// <summary>
        /// From a group view a shown message is required; a bare Sms parameter is always
        /// forwardable.
        /// </summary>
        private void Forward_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SmsGroupView view = e.Parameter as SmsGroupView;
            if (view != null)
            {
                e.CanExecute = view.SmsToRead != null;
            }
            else
            {
                e.CanExecute = (e.Parameter is Sms);
            }

            e.Handled = true;
        }
        /// <summary>
        /// Accepts any SmsReaderView; it is enabled only when the message being read sits in the
        /// current store's Outbox, while Resend_Executed works on the view's selected list.
        /// </summary>
        private void Resend_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SmsReaderView view = e.Parameter as SmsReaderView;
            if (view != null)
            {
                e.CanExecute = view.SmsToRead != null && view.CurrentStore != null && view.SmsToRead.CurrentGroup == view.CurrentStore.Outbox;
            }
            else
            {
                e.CanExecute = (e.Parameter is Sms);
            }

            e.Handled = true;
        }
        /// <summary>
        /// Enabled only for a shown message in the current store's Draft group, or for a bare Sms.
        /// </summary>
        private void Draft_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SmsGroupView view = e.Parameter as SmsGroupView;
            if (view != null)
            {
                e.CanExecute = view.SmsToRead != null && view.CurrentStore != null && view.Group == view.CurrentStore.Draft;
            }
            else
            {
                e.CanExecute = (e.Parameter is Sms);
            }

            e.Handled = true;
        }
        /// <summary>
        /// Needs a ready contacts model first. With a message (the one a reader view shows, or a
        /// bare Sms), it is enabled only if that message has no linked contact, has a number, and
        /// the number type is not TelephoneNumber.
        /// </summary>
        private void AddContact_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = PhoneContactsViewModel.IsReady;

            if (e.CanExecute)
            {
                SmsReaderView view = e.Parameter as SmsReaderView;
                Sms sms;
                if (view != null)
                    sms = view.SmsToRead;
                else
                    sms = e.Parameter as Sms;

                // With no message, only a number string or a null parameter enables it; a reader
                // view that shows no message ends up here and stays disabled, since the parameter
                // is the view itself.
                if (sms != null)
                    e.CanExecute = sms.Contact == null && sms.User != null && sms.User.NumberType != SmsNumberType.TelephoneNumber;
                else
                    e.CanExecute = (e.Parameter is string || e.Parameter == null);
            }

            e.Handled = true;
        }
        /// <summary>
        /// Restore is offered only for a non-empty selection in the current store's Deleted group.
        /// </summary>
        private void Restore_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SmsGroupView view = e.Parameter as SmsGroupView;
            e.CanExecute = view != null && view.SelectedSmsList != null && view.SelectedSmsList.Count > 0 && view.CurrentStore != null && view.Group == view.CurrentStore.Deleted;
            e.Handled = true;
        }
        private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanDelete(e);
            e.Handled = true;
        }
        /// <summary>
        /// Delete works either on a reader view's selection or on a whole chat discussion.
        /// </summary>
        private static bool CanDelete(CanExecuteRoutedEventArgs e)
        {
            return SmsReaderHasSelectedSms(e) || IsValidChatDiscussion(e);
        }
        private static bool SmsReaderHasSelectedSms(CanExecuteRoutedEventArgs e)
        {
            SmsReaderView view = e.Parameter as SmsReaderView;
            return view != null && view.SelectedSmsList != null && view.SelectedSmsList.Count > 0;
        }
        private static bool IsValidChatDiscussion(CanExecuteRoutedEventArgs e)
        {
            // A chat discussion arrives as a boxed pair of number and message list, so it is
            // recognised by its exact KeyValuePair type.
            return e.Parameter is KeyValuePair<SmsNumber, IThreadSafeList<Sms>>;
        }
        private void UpdateContact_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = PhoneContactsViewModel.IsReady && HasSelectedContact(e);

            e.Handled = true;
        }
        private void RemoveContact_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = PhoneContactsViewModel.IsReady && HasSelectedContact(e);
            e.Handled = true;
        }
        private void Export_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = PhoneContactsViewModel.IsReady && HasSelectedContact(e);
            e.Handled = true;
        }
        /// <summary>
        /// Shared by Update, Remove and Export: a contacts view needs a selected contact, otherwise
        /// the parameter itself must be a PhoneContact.
        /// </summary>
        private static bool HasSelectedContact(CanExecuteRoutedEventArgs e)
        {
            PhoneContactsView view = e.Parameter as PhoneContactsView;
            if (view != null)
                return view.SelectedContact != null;
            else
                return e.Parameter is PhoneContact;
        }

        private void New_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // All nulls give an empty message with no recipient and no reference.
            WriteSms(null, null, null, null);
        }
        /// <summary>
        /// Forward copies only the text; recipient, contact and reference stay empty.
        /// </summary>
        private void Forward_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SmsGroupView view = e.Parameter as SmsGroupView;
            Sms sms;
            if (view != null)
                sms = view.SmsToRead;
            else
                sms = e.Parameter as Sms;

            if (sms != null)
                WriteSms(null, null, null, sms.Message);
            e.Handled = true;
        }
        /// <summary>
        /// Replying to a message fills in its sender number and contact and keeps it as
        /// SmsToAnswer; a bare PhoneContact instead starts a fresh message to that contact.
        /// </summary>
        private void Reply_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SmsGroupView view = e.Parameter as SmsGroupView;
            if (view != null)
            {
                Sms sms = view.SmsToRead;
                if (sms != null)
                    WriteSms(sms, sms.User, sms.Contact, null);
            }
            else
            {
                Sms sms = e.Parameter as Sms;
                if (sms != null)
                {
                    WriteSms(sms, sms.User, sms.Contact, null);
                }
                else
                {
                    PhoneContact contact = e.Parameter as PhoneContact;
                    if (contact != null)
                        WriteSms(null, null, contact, null);
                }
            }

            e.Handled = true;
        }
        /// <summary>
        /// A reader view resends its selection through Resend; a bare Sms is reopened in the editor
        /// through RewriteSms.
        /// </summary>
        private void Resend_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SmsReaderView view = e.Parameter as SmsReaderView;
            if (view != null)
            {
                Resend(view);
            }
            else
            {
                Sms sms = e.Parameter as Sms;
                if (sms != null)
                {
                    RewriteSms(sms);
                }
            }

            e.Handled = true;
        }
        private void AddContact_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SmsReaderView view = e.Parameter as SmsReaderView;
            Sms sms;
            if (view != null)
                sms = view.SmsToRead;
            else
                sms = e.Parameter as Sms;

            // The message's own number is used only when it has no linked contact. Otherwise the
            // parameter is read as a number string, which gives null for a view or an Sms
            // parameter, so the contact dialog then opens without a number. The sms.User
            // dereference relies on AddContact_CanExecute having required a number.
            string formattedNumber;
            if (sms != null && sms.Contact == null)
                formattedNumber = sms.User.FormattedNumber;
            else
                formattedNumber = e.Parameter as string;

            IWindow preferredOwnerWindow = GetPreferredOwnerWindow();
            PhoneContactsViewModel.AddContact(formattedNumber, preferredOwnerWindow);

            e.Handled = true;
        }
        private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SmsReaderView view = e.Parameter as SmsReaderView;
            if (view != null)
            {
                Delete(view.SelectedSmsList);
            }
            else
            {
                if (e.Parameter is KeyValuePair<SmsNumber, IThreadSafeList<Sms>>)
                {
                    KeyValuePair<SmsNumber, IThreadSafeList<Sms>> discussion = (KeyValuePair<SmsNumber, IThreadSafeList<Sms>>)e.Parameter;
                    Delete(discussion);
                }
            }
            e.Handled = true;
        }
        private void Restore_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SmsReaderView view = e.Parameter as SmsReaderView;
            if (view != null)
            {
                IList<Sms> smsList = view.SelectedSmsList;
                if (smsList != null && smsList.Count > 0)
                    SmsStoreService.RestoreSms(smsList);
            }

            e.Handled = true;
        }
        private void UpdateContact_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PhoneContact contact = GetSelectedContact(e);
            if (contact != null)
            {
                IWindow preferredOwnerWindow = GetPreferredOwnerWindow();
                PhoneContactsViewModel.UpdateContact(contact, preferredOwnerWindow);
            }

            e.Handled = true;
        }
        /// <summary>
        /// The contacts view model receives the whole selected list, or a single-element list, or
        /// null when the parameter is neither a contacts view nor a contact.
        /// </summary>
        private void RemoveContact_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IList<PhoneContact> contactList = GetSelectedContacts(e);

            IWindow preferredOwnerWindow = GetPreferredOwnerWindow();
            PhoneContactsViewModel.DeleteContacts(contactList, preferredOwnerWindow);

            e.Handled = true;
        }
        private void Export_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IList<PhoneContact> contactList = GetSelectedContacts(e);

            PhoneContactsViewModel.Export(contactList);
            e.Handled = true;
        }
        private static PhoneContact GetSelectedContact(ExecutedRoutedEventArgs e)
        {
            PhoneContactsView view = e.Parameter as PhoneContactsView;
            if (view != null)
                return view.SelectedContact;
            else
                return e.Parameter as PhoneContact;
        }
        /// <summary>
        /// Wraps a single PhoneContact in a one-element array so callers always get a list; any
        /// other parameter yields null.
        /// </summary>
        private IList<PhoneContact> GetSelectedContacts(ExecutedRoutedEventArgs e)
        {
            PhoneContactsView view = e.Parameter as PhoneContactsView;
            if (view != null)
                return view.SelectedContactsList;
            else
            {
                PhoneContact contact = e.Parameter as PhoneContact;
                if (contact != null)
                    return new[] { contact };
                else
                    return null;
            }
        }
        /// <summary>
        /// The messages are deleted first, then the discussion is removed from the chat view's
        /// list.
        /// </summary>
        private void Delete(KeyValuePair<SmsNumber, IThreadSafeList<Sms>> discussion)
        {
            Delete(discussion.Value);
            if (ChatView != null)
                ChatView.Discussions.Remove(discussion);
        }
        /// <summary>
        /// Messages are split by their current group so each DeleteSms call targets one group. For
        /// example, three selected Inbox messages and one Sent message give two calls. A null or
        /// empty collection does nothing.
        /// </summary>
        private void Delete(ICollection<Sms> smsCollection)
        {
            IDictionary<ISmsGroup, IList<Sms>> smsGroups = GroupSms(smsCollection);

            if (smsGroups != null)
            {
                foreach (KeyValuePair<ISmsGroup, IList<Sms>> smsGroupListKeyValuePair in smsGroups)
                {
                    Delete(smsGroupListKeyValuePair.Key, smsGroupListKeyValuePair.Value);
                }
            }
        }
        private void Delete(ISmsGroup smsGroup, IList<Sms> smsList)
        {
            if (smsList != null && smsList.Count > 0)
            {
                // Only deletion from the Deleted group asks for confirmation, with a singular or
                // plural text picked by count. Declining skips this group alone; other groups in
                // the same Delete call are still processed.
                if (smsGroup == SmsStoreService.SimRepositoriesService.Current.SmsStore.Deleted)
                {
                    string message = smsList.Count == 1 ?
                                                    GlobalResources.DeleteSmsConfirmation :
                                                    GlobalResources.DeleteMultipleSmsConfirmation;
                    if (!Ask(WindowIdentifiers.DefaultAsk, message, false))
                        return;
                }

                SmsStoreService.DeleteSms(smsGroup, smsList);
            }
        }
        /// <summary>
        /// Groups are keyed by the ISmsGroup objects themselves, and messages keep their input
        /// order within each group's list.
        /// </summary>
        private static IDictionary<ISmsGroup, IList<Sms>> GroupSms(ICollection<Sms> smsCollection)
        {
            if (smsCollection == null || smsCollection.Count == 0)
                return null;

            Dictionary<ISmsGroup, IList<Sms>> smsGroups = new Dictionary<ISmsGroup, IList<Sms>>();
            IList<Sms> smsList;
            foreach (Sms sms in smsCollection)
            {
                if (!smsGroups.TryGetValue(sms.CurrentGroup, out smsList))
                {
                    smsList = new List<Sms>();
                    smsGroups.Add(sms.CurrentGroup, smsList);
                }

                smsList.Add(sms);
            }

            return smsGroups;
        }
        private void Resend(SmsReaderView smsGroupView)
        {
            IList<Sms> allSms = smsGroupView.SelectedSmsList;
            if (allSms == null)
                return;

            if (smsGroupView.ResendImmediatly)
            {
                // The service is read into a local here because a dependency property can only be
                // read on the thread that owns the control, not inside the background task.
                ISmsStoreService smsStoreService = SmsStoreService;
                // Immediate resend sends every selected message in the background; otherwise
                // Rewrite opens one of them in the editor.
                TaskManager.ExecuteBackground(delegate
                                                {
                                                    ResendImmediatly(allSms, smsStoreService);
                                                });
            }
            else
            {
                Rewrite(allSms);
            }
        }
        private void ResendImmediatly(IEnumerable<Sms> allSms, ISmsStoreService smsStoreService)
        {
            foreach (Sms sms in allSms)
            {
                smsStoreService.SendSms(sms);
            }
        }
        /// <summary>
        /// Only the first message whose group Reference is 1 or 2 is opened, then the loop stops,
        /// since the new-message view holds one message at a time; if none matches, nothing
        /// happens.
        /// </summary>
        private void Rewrite(IEnumerable<Sms> allSms)
        {
            foreach (Sms sms in allSms)
            {
                if (sms.CurrentGroup.Reference == 1 || sms.CurrentGroup.Reference == 2)
                {
                    RewriteSms(sms);
                    break;
                }
            }
        }
        /// <summary>
        /// Fresh messages and replies carry no reference message.
        /// </summary>
        private void WriteSms(Sms smsToAnswer, SmsNumber number, PhoneContact contact, string message)
        {
            WriteSms(null, smsToAnswer, number, contact, message);
        }
        /// <summary>
        /// Rewriting keeps the original as SmsReference and copies its number, contact and text
        /// into the new message.
        /// </summary>
        private void RewriteSms(Sms sms)
        {
            WriteSms(sms, null, sms.User, sms.Contact, sms.Message);
        }
        /// <summary>
        /// Does nothing when no new-message view exists, which is the case whenever there is no
        /// current store.
        /// </summary>
        private void WriteSms(Sms smsReference, Sms smsToAnswer, SmsNumber number, PhoneContact contact, string message)
        {
            if (NewSmsView != null)
            {
                Sms sms = new Sms { User = number, Contact = contact, Message = message };

                // Switching the view first lets SelectedViewChanged record the view the user came
                // from, before the editor fields are filled.
                SelectedView = NewSmsView;
                NewSmsView.SmsReference = smsReference;
                NewSmsView.SmsToAnswer = smsToAnswer;
                NewSmsView.SmsToWrite = sms;
            }
        }
        private void SendSms_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }
        /// <summary>
        /// Returns to the view shown before the editor. With no previous view, it falls back to the
        /// view of the current store's Inbox; with no store either, SelectedView becomes null.
        /// </summary>
        private void SendSms_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            BaseSmsView view = PreviousView;
            if (view == null)
            {
                SmsStore store = GetCurrentStore();
                if (store != null)
                {
                    view = Views.LoopUntilNot(IsSame, store.Inbox, null);
                }
            }

            SelectedView = view;
            e.Handled = true;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Finds the group view whose group Reference matches, sets the message to show and brings
        /// that view up; with no match nothing changes.
        /// </summary>
        public void ViewSms(ISmsGroup value, Sms sms)
        {
            SmsGroupView smsGroupView = Views.LoopUntilNot(IsSame, value, null);
            if (smsGroupView != null)
            {
                smsGroupView.SmsToRead = sms;
                SelectedView = smsGroupView;
            }
        }
        /// <summary>
        /// The chat's message list keeps the chat view's selection, which Resend and Delete read.
        /// </summary>
        private void ChatSms_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox smsList = (ListBox)sender;
            SmsChatView view = smsList.DataContext as SmsChatView;
            if (view != null)
                view.SelectedSmsList = smsList.SelectedItems.Cast<Sms>().ToArray();
        }
        /// <summary>
        /// Selects the message inside the chat and shows the chat view; nothing happens without a
        /// chat view.
        /// </summary>
        public void ViewChat(Sms sms)
        {
            if (ChatView != null)
            {
                ChatView.Select(sms);
                SelectedView = ChatView;
            }
        }
        public void ViewNewSms()
        {
            SelectedView = NewSmsView;
        }
        /// <summary>
        /// Matches on Reference rather than on instance, so a group object that is not the view's
        /// own instance still finds that view. Returns the view or null, as LoopUntilNot's callers
        /// expect.
        /// </summary>
        private SmsGroupView IsSame(object element, ISmsGroup value)
        {
            SmsGroupView view = element as SmsGroupView;
            if (view != null && view.Group.Reference == value.Reference)
                return view;
            else
                return null;
        }
        /// <summary>
        /// Returns null when there is no store service or no current SIM repository.
        /// </summary>
        public SmsStore GetCurrentStore()
        {
            if (SmsStoreService == null)
                return null;
            SimRepository current = SmsStoreService.SimRepositoriesService.Current;
            if (current != null)
                return current.SmsStore;
            else
                return null;
        }
        private void Switch_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }
        /// <summary>
        /// Toggles the display of the current message. From the chat view it jumps to the group
        /// view of the message's own group; from any other reader view it opens the chat on that
        /// message, which may be null. When the selected view is not a reader view, nothing
        /// changes.
        /// </summary>
        private void Switch_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SmsReaderView view = SelectedView as SmsReaderView;
            Sms sms = view == null ? null : view.SmsToRead;
            if (view == ChatView)
            {
                if (sms != null)
                    ViewSms(sms.CurrentGroup, sms);
            }
            else if (view != null)
            {
                ViewChat(view.SmsToRead);
            }
            e.Handled = true;
        }
        #endregion

    }
}
