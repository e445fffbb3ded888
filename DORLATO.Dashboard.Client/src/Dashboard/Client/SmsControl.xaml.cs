/*
 * User control that reads, replies to, forwards, resends and composes SMS messages from the
 * current SIM's store. It switches between views by setting SelectedView. Every compose command
 * ends in the five-argument WriteSms. That method records the message being resent or answered,
 * builds a fresh SmsToWrite and switches to the write view. The SendSms handler only switches back
 * to the current store's inbox. The services are dependency properties that default to null, so
 * they must be set before the commands run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;
using System.Windows.Input;

namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Logique d'interaction pour SmsControl.xaml
    /// </summary>
    public partial class SmsControl : TSUserControl
    {
        #region Dependency Properties

        public static readonly DependencyProperty SmsStoreServiceProperty = DependencyProperty.Register("SmsStoreService", typeof(ISmsStoreService), typeof(SmsControl), new UIPropertyMetadata(null));
        public static readonly DependencyProperty Connection3GServiceProperty = DependencyProperty.Register("Connection3GService", typeof(IConnection3GService), typeof(SmsControl), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SelectedViewProperty = DependencyProperty.Register("SelectedView", typeof(object), typeof(SmsControl), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SmsToReadProperty = DependencyProperty.Register("SmsToRead", typeof(Sms), typeof(SmsControl), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SmsToAnswerProperty = DependencyProperty.Register("SmsToAnswer", typeof(Sms), typeof(SmsControl), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SmsToWriteProperty = DependencyProperty.Register("SmsToWrite", typeof(Sms), typeof(SmsControl), new UIPropertyMetadata(null));
        /// <summary>
        /// Sms de référence à retransmettre.
        /// </summary>
        public static readonly DependencyProperty SmsReferenceProperty = 
            DependencyProperty.Register("SmsReference", typeof(Sms), typeof(SmsControl), new UIPropertyMetadata(null));

        public object SelectedView 
        {
            get { return GetValue(SelectedViewProperty); }
            set { SetValue(SelectedViewProperty, value); }
        }
        public IConnection3GService Connection3GService
        {
            get { return (IConnection3GService)GetValue(Connection3GServiceProperty); }
            set { SetValue(Connection3GServiceProperty, value); }
        }
        public ISmsStoreService SmsStoreService
        {
            get { return (ISmsStoreService)GetValue(SmsStoreServiceProperty); }
            set { SetValue(SmsStoreServiceProperty, value); }
        }
        public SmsStore CurrentStore
        {
            // Returns null when the SIM repositories service has no current repository.
            // SmsStoreService itself must be non-null, or this getter throws.
            get { return SmsStoreService.SimRepositoriesService.Current?.SmsStore; }
        }
        public ISmsGroup SmsGroup
        {
            // SelectedView holds either an ISmsGroup or a view marker such as
            // SmsControlView.WriteSms. This getter returns null whenever the selected view is not
            // a group.
            get { return this.SelectedView as ISmsGroup; }
            set { SelectedView = value; }
        }
        public Sms SmsToRead
        {
            get { return (Sms)GetValue(SmsToReadProperty); }
            set { SetValue(SmsToReadProperty, value); }
        }
        public Sms SmsToAnswer
        {
            get { return (Sms)GetValue(SmsToAnswerProperty); }
            set { SetValue(SmsToAnswerProperty, value); }
        }
        public Sms SmsToWrite
        {
            get { return (Sms)GetValue(SmsToWriteProperty); }
            set { SetValue(SmsToWriteProperty, value); }
        }
        public Sms SmsReference
        {
            get { return (Sms)GetValue(SmsReferenceProperty); }
            set { SetValue(SmsReferenceProperty, value); }
        }

        #endregion
        public SmsControl()
            : base()
        {
            InitializeComponent();
        }

        #region GUI Action

        private void Refresh_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SmsStoreService.RefreshSms();
            e.Handled = true;
        }

        private void New_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A new message starts as an empty draft: no reference, no reply target, no number, no
            // contact and an empty message.
            WriteSms(null,null,null,null);
        }

        private void Forward_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var sms = e.Parameter as Sms;
            // A forward keeps only the message text and leaves the recipient empty. A parameter
            // that is not an Sms is ignored, but the command is still marked handled.
            if (sms != null)
                WriteSms(null,null, null, sms.Message);
            e.Handled = true;
        }

        private void Reply_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter may be an Sms, which answers its sender and contact, or a
            // PhoneContact, which writes to that contact with no number set. Any other parameter
            // does nothing.
            var sms = e.Parameter as Sms;
            if (sms!=null)
                WriteSms(sms, sms.User, sms.Contact, null);
            else
            {
                var contact = e.Parameter as PhoneContact;
                if (contact != null)
                    WriteSms(null, null, contact, null);
            }
            e.Handled = true;
        }

        private void Resend_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var sms = e.Parameter as Sms;
            if (sms != null)
                RewriteSms(sms);
            e.Handled = true;
        }

        private void AddContact_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var sms = e.Parameter as Sms;
            // A contact is offered only for messages that have none. The dialog starts from the
            // sender's formatted number, so sms.User must be non-null.
            if (sms != null && sms.Contact == null)
            {
                var window = new PhoneContactWindow() { Number = sms.User.FormattedNumber };
                if (window.ShowModal())
                {
                    var contact = new PhoneContact() { Name = window.Name, Number = window.Number };
                    // The contact is added to the SIM's contacts service before it is attached to
                    // the message. This happens only when the dialog returns true.
                    Connection3GService.SimService.PhoneContactsService.Add(contact);
                    sms.Contact = contact;
                }
            }
            e.Handled = true;
        }

        private void WriteSms(Sms smsToAnswer, SmsNumber number, PhoneContact contact, string message)
        {
            WriteSms(null, smsToAnswer, number, contact, message);
        }
        private void RewriteSms(Sms sms)
        {
            // A resend copies the original's number, contact and message. It keeps the original as
            // SmsReference and sets no reply target.
            WriteSms(sms, null, sms.User, sms.Contact, sms.Message);
        }
        /// <summary>
        /// Every compose path funnels here. A null message becomes an empty string, so the draft's
        /// Message is never null.
        /// </summary>
        private void WriteSms(Sms smsReference, Sms smsToAnswer, SmsNumber number, PhoneContact contact, string message)
        {
            SmsReference = smsReference;
            SmsToAnswer = smsToAnswer;
            SmsToWrite = new Sms()
            {
                User = number,
                Contact = contact,
                Message = message ?? string.Empty
            };

            SelectedView = SmsControlView.WriteSms;
        }

        private void SendSms_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Sending is always enabled; the draft's number and message are not checked here.
            e.CanExecute = true;
            e.Handled = true;
        }

        private void SendSms_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Without a current SIM store, the view is left unchanged.
            if(CurrentStore != null)
                SmsGroup = CurrentStore.Inbox;
            e.Handled = true;
        }
        #endregion
    }
}
