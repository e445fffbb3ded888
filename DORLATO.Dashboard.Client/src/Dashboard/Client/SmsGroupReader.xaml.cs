/*
 * A WPF user control that lists the messages of one SMS group and decides which message commands
 * apply to them. Its dependency properties receive the group, the store service, the contacts
 * service and the message being read. Changing the group recomputes the command that a
 * double-click runs, and changing the message moves keyboard focus to the list. The CanExecute
 * handlers compare the bound group with the Outbox, Draft and Deleted groups of the current SIM
 * repository's store, so most commands enable only inside the matching group and with a selection.
 * Delete and Restore pass the selected messages to the store service.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Logique d'interaction pour SmsGroupReader.xaml
    /// </summary>
    public partial class SmsGroupReader : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Registered without a change callback, so setting the service alone does not recompute
        /// DefaultSmsCommand; only a change of SmsGroup does.
        /// </summary>
        public static readonly DependencyProperty SmsStoreServiceProperty =
               DependencyProperty.Register("SmsStoreService", typeof(ISmsStoreService), typeof(SmsGroupReader), new UIPropertyMetadata(null));

        public static readonly DependencyProperty SmsToReadProperty =
                 DependencyProperty.Register("SmsToRead", typeof(Sms), typeof(SmsGroupReader),
                                             new UIPropertyMetadata(null, new PropertyChangedCallback(SmsToReadChanged)));

        public static readonly DependencyProperty SmsGroupProperty =
                 DependencyProperty.Register("SmsGroup", typeof(ISmsGroup), typeof(SmsGroupReader),
                                             new UIPropertyMetadata(null, new PropertyChangedCallback(SmsGroupChanged)));

        public static readonly DependencyProperty ContactsServiceProperty =
               DependencyProperty.Register("ContactsService", typeof(IPhoneContactsService), typeof(SmsGroupReader), new UIPropertyMetadata(null));


        /// <summary>
        /// A plain CLR property rather than a dependency property, so bindings are not notified
        /// when UpdateDefaultSmsCommand replaces it.
        /// </summary>
        public System.Windows.Input.ICommand DefaultSmsCommand
        { get; set; }

        public ISmsGroup SmsGroup
        {
            set { SetValue(SmsGroupProperty, value); }
            get { return (ISmsGroup)(GetValue(SmsGroupProperty)); }
        }

        public ISmsStoreService SmsStoreService
        {
            set { SetValue(SmsStoreServiceProperty, value); }
            get { return (ISmsStoreService)(GetValue(SmsStoreServiceProperty)); }
        }

        public IPhoneContactsService ContactsService
        {
            set { SetValue(ContactsServiceProperty, value); }
            get { return (IPhoneContactsService)(GetValue(ContactsServiceProperty)); }
        }

        public Sms SmsToRead
        {
            set { SetValue(SmsToReadProperty, value); }
            get { return (Sms)(GetValue(SmsToReadProperty)); }
        }


        /// <summary>
        /// Yields null when there is no service or no current SIM repository; the CanExecute
        /// handlers check for null before comparing SmsGroup with its groups.
        /// </summary>
        public SmsStore CurrentStore
        {
            get
            {
                if (SmsStoreService == null)
                    return null;

                if (SmsStoreService.SimRepositoriesService.Current == null)
                    return null;

                return SmsStoreService.SimRepositoriesService.Current.SmsStore;
            }
        }

        public SmsGroupReader()
        {
            InitializeComponent();
        }

        private void smsList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The command receives SmsToRead rather than the clicked list item, and it runs only
            // if it accepts that message.
            if (DefaultSmsCommand != null && DefaultSmsCommand.CanExecute(SmsToRead))
                DefaultSmsCommand.Execute(SmsToRead);
        }

        private static void SmsGroupChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var s = sender as SmsGroupReader;
            // The callback is registered on this type, so the sender is the control whose SmsGroup
            // changed.
            s.UpdateDefaultSmsCommand();
        }

        private void UpdateDefaultSmsCommand()
        {
            var currentSmsGroup = SmsGroup;

            // With no store or group there is no default command, so a double-click does nothing.
            if (CurrentStore == null || currentSmsGroup == null)
            {
                DefaultSmsCommand = null;
                return;
            }

            // Groups are compared by reference against the store's own instances. For example,
            // binding the store's Outbox selects Resend, its Draft selects Draft, and any other
            // group, Deleted included, selects Reply.
            if (currentSmsGroup == CurrentStore.Outbox)
                DefaultSmsCommand = Commands.SmsCommands.Resend;
            else if (currentSmsGroup == CurrentStore.Draft)
                DefaultSmsCommand = Commands.SmsCommands.Draft;
            else
                DefaultSmsCommand = Commands.SmsCommands.Reply;
        }

        private static void SmsToReadChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var s = sender as SmsGroupReader;
            s.FocusOnSms();
        }

        private void FocusOnSms() 
        {
            smsList.Focus();
        }

        #region Implementation of commands for sms

        private void Restore_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Restore only makes sense for messages already in the Deleted group.
            e.CanExecute = HasSelection && CurrentStore != null && SmsGroup == CurrentStore.Deleted;
            e.Handled = true;
        }

        private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = HasSelection;
            e.Handled = true;
        }

        private void Refresh_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsSmsStoreServiceReady;
            e.Handled = true;
        }

        private void New_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsSmsStoreServiceReady;
            e.Handled = true;
        }

        private void Reply_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Reply is refused for Outbox and Draft messages, where Resend and Draft take its
            // place.
            e.CanExecute = HasSelection && CurrentStore != null && SmsGroup != CurrentStore.Outbox && SmsGroup != CurrentStore.Draft;
            e.Handled = true;
        }

        private void Resend_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = HasSelection && CurrentStore != null && SmsGroup == CurrentStore.Outbox;
            e.Handled = true;
        }

        private void Draft_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = HasSelection && CurrentStore != null && SmsGroup == CurrentStore.Draft;
            e.Handled = true;
        }

        private void AddContact_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only when the contacts service is ready and the message being read has no
            // linked contact yet.
            e.CanExecute = HasSelection && ContactsService != null && ContactsService.IsReady && SmsToRead.Contact == null;
            e.Handled = true;
        }

        private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var selectedSms = GetSelectedSms();

            if (selectedSms != null && selectedSms.Length > 0)
            {
                // Deleting from the Deleted group asks the user first; in any other group the
                // selection goes to the service without a prompt.
                if (SmsGroup == SmsStoreService.SimRepositoriesService.Current.SmsStore.Deleted)
                {
                    var retour = Root.NotificationHandler.Ask(Properties.Resources.DeleteSmsConfirmation, false);
                    if (!retour)
                        return;
                }
                SmsStoreService.DeleteSms(SmsGroup, selectedSms);
            }
            e.Handled = true;
        }

        private void Restore_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var selectedSms = GetSelectedSms();

            if (selectedSms != null && selectedSms.Length > 0)
                SmsStoreService.RestoreSms(selectedSms);

            e.Handled = true;
        }

        #endregion

        /// <summary>
        /// Copies the list's current selection into a new array; with nothing selected the array is
        /// empty.
        /// </summary>
        private Sms[] GetSelectedSms()
        {
            Sms[] sms = new Sms[smsList.SelectedItems.Count];
            smsList.SelectedItems.CopyTo(sms, 0);
            return sms;
        }

        private bool HasSelection
        {
            get {
                var list = smsList;
                // smsList is null until InitializeComponent has created it, so commands queried
                // earlier report no selection.
                return list!=null && list.SelectedItems.Count > 0;
                    }
        }

        private bool IsSmsStoreServiceReady 
        {
            // Refresh and New need a current SIM repository, not just a service.
            get { return SmsStoreService != null && SmsStoreService.SimRepositoriesService.Current != null; }
        }
    }
}
