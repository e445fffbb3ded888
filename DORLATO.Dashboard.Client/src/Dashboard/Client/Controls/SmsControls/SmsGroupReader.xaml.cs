/*
 * Shows one group of text messages and keeps two things in step with it: the command a
 * double-click should run, and the group view's list of selected messages. When SmsGroupView is
 * assigned, the change callback picks a command by comparing the group with the current store's
 * outbox and draft folders. The store service must therefore already point at a current SIM
 * repository, or the command is cleared. Selection changes in smsList are copied into the group
 * view, and double-clicks run the chosen routed command against it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DORLATO.Dashboard.Client.BusinessEntities.SmsControlView;
using DORLATO.Dashboard.ClientCommands;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Controls.SmsControls
{
    /// <summary>
    /// Interaction logic for SmsGroupReader.xaml
    /// </summary>
    public partial class SmsGroupReader : UserControl
    {
        #region Dependency Properties

        #region DefaultSmsCommand

        /// <summary>
        /// Registered with a null default; it is written by UpdateDefaultSmsCommand, which runs
        /// whenever the group view changes.
        /// </summary>
        public static readonly DependencyProperty DefaultSmsCommandProperty =
           DependencyProperty.Register("DefaultSmsCommand", typeof(ICommand), typeof(SmsGroupReader),
           new UIPropertyMetadata(null));

        public ICommand DefaultSmsCommand
        {
            get { return (ICommand)GetValue(DefaultSmsCommandProperty); }
            set { SetValue(DefaultSmsCommandProperty, value); }
        }
        #endregion

        #region SmsStoreService

        public static readonly DependencyProperty SmsStoreServiceProperty =
            DependencyProperty.Register("SmsStoreService", typeof(ISmsStoreService), typeof(SmsGroupReader),
            new UIPropertyMetadata(null));

        public ISmsStoreService SmsStoreService
        {
            get { return (ISmsStoreService)GetValue(SmsStoreServiceProperty); }
            set { SetValue(SmsStoreServiceProperty, value); }
        }
        #endregion

        #region SmsGroupView

        public static readonly DependencyProperty SmsGroupViewProperty =
            DependencyProperty.Register("SmsGroupView", typeof(SmsGroupView), typeof(SmsGroupReader),
            new UIPropertyMetadata(null, new PropertyChangedCallback(SmsGroupViewChanged)));

        public SmsGroupView SmsGroupView
        {
            get { return (SmsGroupView)GetValue(SmsGroupViewProperty); }
            set { SetValue(SmsGroupViewProperty, value); }
        }
        #endregion

        #region ContactsService

        public static readonly DependencyProperty ContactsServiceProperty =
            DependencyProperty.Register("ContactsService", typeof(IPhoneContactsService), typeof(SmsGroupReader),
            new UIPropertyMetadata(null));

        public IPhoneContactsService ContactsService
        {
            get { return (IPhoneContactsService)GetValue(ContactsServiceProperty); }
            set { SetValue(ContactsServiceProperty, value); }
        }
        #endregion

        #endregion

        /// <summary>
        /// Walks from the service to its SIM repositories' current entry and returns null if either
        /// link is missing, so callers never dereference a broken chain.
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

        /// <summary>
        /// Runs whenever SmsGroupView is set, including to null, which clears the command; setting
        /// SmsStoreService afterwards does not rerun it, so the service has to be set first.
        /// </summary>
        private static void SmsGroupViewChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SmsGroupReader smsReader = sender as SmsGroupReader;
            smsReader.UpdateDefaultSmsCommand();
        }

        /// <summary>
        /// With a store and a group present, the group is compared with == against the outbox, then
        /// the draft folder: outbox gives Resend, draft gives Draft, and every other group gives
        /// Reply. For example, a group equal to currentStore.Draft yields SmsCommands.Draft.
        /// </summary>
        private void UpdateDefaultSmsCommand()
        {
            SmsGroupView smsGroupView = this.SmsGroupView;
            SmsStore currentStore = this.CurrentStore;
            if (currentStore == null || smsGroupView == null || smsGroupView.Group == null)
            {
                this.DefaultSmsCommand = null;
            }
            else
            {
                if (smsGroupView.Group == currentStore.Outbox)
                    this.DefaultSmsCommand = SmsCommands.Resend;
                else
                    if (smsGroupView.Group == currentStore.Draft)
                        this.DefaultSmsCommand = SmsCommands.Draft;
                    else
                        this.DefaultSmsCommand = SmsCommands.Reply;
            }
        }

        private static void SmsToReadChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SmsGroupReader smsReader = sender as SmsGroupReader;
            smsReader.FocusOnSms();

        }

        private void FocusOnSms()
        {
            this.smsList.Focus();
        }

        /// <summary>
        /// Replaces SelectedSmsList with a fresh array on each change rather than editing it in
        /// place; while no group view is set, the selection is not recorded anywhere.
        /// </summary>
        private void Sms_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.SmsGroupView != null)
            {
                this.SmsGroupView.SelectedSmsList = GetSelectedSms();
            }

        }

        /// <summary>
        /// A double-click on a message runs the folder's default command on the group view, with
        /// the list as target. The message's item marks the mouse press handled, so a binding on
        /// the list would see only a double-click on its empty area.
        /// </summary>
        private void Sms_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only routed commands can run here; a plain ICommand in DefaultSmsCommand makes the
            // cast yield null, and the double-click then does nothing.
            RoutedCommand command = this.DefaultSmsCommand as RoutedCommand;
            if (command != null && command.CanExecute(this.SmsGroupView, this.smsList))
            {
                command.Execute(this.SmsGroupView, this.smsList);
            }
        }

        /// <summary>
        /// The array is sized from the selection count and filled in SelectedItems order, so three
        /// selected items give a three-element array and an empty selection gives an empty one.
        /// </summary>
        private Sms[] GetSelectedSms()
        {
            Sms[] selectedSms = new Sms[this.smsList.SelectedItems.Count];
            this.smsList.SelectedItems.CopyTo(selectedSms, 0);
            return selectedSms;
        }
    }
}
