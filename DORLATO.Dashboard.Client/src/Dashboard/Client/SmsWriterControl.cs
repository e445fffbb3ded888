/*
 * A user control for writing an SMS through the current ISimService. Dependency properties hold
 * the recipient (typed Number or SelectedContact), the message text and derived length counters,
 * and command handlers send the message or save it as a draft. Changing SimService auto-saves the
 * draft into the outgoing service and reloads Contacts. Editing Message recalculates the counters
 * through the SMS store service. A 15-second DispatcherTimer, enabled only while the control is
 * visible, auto-saves changed text. SmsReference tracks the draft being edited: the first save
 * adds it to the store, and later saves update it in place.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;

namespace DORLATO.DashBoard.Client
{
    public partial class SmsWriterControl : TSUserControl
    {
        /// <summary>
        /// Coercion runs before the new value is stored and the change callback runs after. This
        /// lets the control save against the old service first and then load the new service's
        /// contacts.
        /// </summary>
        public static readonly DependencyProperty SimServiceProperty = DependencyProperty.Register
            (
                "SimService", typeof(ISimService), typeof(SmsWriterControl),
                new UIPropertyMetadata(null, SimServiceChanged, CoerceSimServiceValue)
            );

        public static readonly DependencyProperty NumberProperty = DependencyProperty.Register
            (
                "Number", typeof(string), typeof(SmsWriterControl),
                new UIPropertyMetadata(string.Empty)
            );

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register
            (
                "Message", typeof(string), typeof(SmsWriterControl),
                new UIPropertyMetadata(string.Empty, OnMessageChanged)
            );

        public static readonly DependencyProperty CharsCountProperty = DependencyProperty.Register
            (
                "CharsCount", typeof(int), typeof(SmsWriterControl),
                new UIPropertyMetadata(0)
            );

        public static readonly DependencyProperty SmsCountProperty = DependencyProperty.Register
            (
                "SmsCount", typeof(int), typeof(SmsWriterControl),
                new UIPropertyMetadata(0)
            );

        /// <summary>
        /// 160 is the fallback limit, restored whenever the message info reports a part length of
        /// 0.
        /// </summary>
        public static readonly DependencyProperty MaxCharsCountProperty = DependencyProperty.Register
            (
                "MaxCharsCount", typeof(int), typeof(SmsWriterControl),
                new UIPropertyMetadata(160)
            );

        /// <summary>
        /// Mirrors the timestamp of the last saved draft.
        /// </summary>
        public static readonly DependencyProperty AutoSaveDateProperty = DependencyProperty.Register
            (
                "AutoSaveDate", typeof(DateTimeWithTimeZone), typeof(SmsWriterControl),
                new UIPropertyMetadata(null)
            );

        public static readonly DependencyProperty ContactsProperty = DependencyProperty.Register
            (
                "Contacts", typeof(IEnumerable<PhoneContact>), typeof(SmsWriterControl),
                new UIPropertyMetadata(null)
            );

        public static readonly DependencyProperty SelectedContactProperty = DependencyProperty.Register
            (
                "SelectedContact", typeof(PhoneContact), typeof(SmsWriterControl),
                new UIPropertyMetadata(null)
            );

        /// <summary>
        /// The draft currently being edited; null means the next save creates a new draft in the
        /// store.
        /// </summary>
        public static readonly DependencyProperty SmsReferenceProperty = DependencyProperty.Register
            (
                "SmsReference", typeof(Sms), typeof(SmsWriterControl),
                new UIPropertyMetadata(null)
            );

        /// <summary>
        /// Ticks every 15 seconds. It is enabled in the constructor and afterwards kept in line
        /// with IsVisible.
        /// </summary>
        public readonly DispatcherTimer AutoSaveTimer;

        public SmsWriterControl()
        {
            InitializeComponent();
            AutoSaveTimer = new DispatcherTimer();
            AutoSaveTimer.Interval = TimeSpan.FromSeconds(15);
            AutoSaveTimer.Tick += new System.EventHandler(AutoSaveTimer_Tick);
            AutoSaveTimer.IsEnabled = true;

            // Visibility switches the timer, so a hidden control does not auto-save and resumes
            // once shown.
            IsVisibleChanged += new DependencyPropertyChangedEventHandler(SmsWriterControl_IsVisibleChanged);
        }

        public ISimService SimService
        {
            get { return (ISimService)GetValue(SimServiceProperty); }
            set { SetValue(SimServiceProperty, value); }
        }

        public PhoneContact SelectedContact
        {
            get { return (PhoneContact)GetValue(SelectedContactProperty); }
            set { SetValue(SelectedContactProperty, value); }
        }

        public IEnumerable<PhoneContact> Contacts
        {
            get { return (IEnumerable<PhoneContact>)GetValue(ContactsProperty); }
            set { SetValue(ContactsProperty, value); }
        }

        public string Number
        {
            get { return (string)GetValue(NumberProperty); }
            set { SetValue(NumberProperty, value); }
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public int CharsCount
        {
            get { return (int)GetValue(CharsCountProperty); }
            set { SetValue(CharsCountProperty, value); }
        }

        public int SmsCount
        {
            get { return (int)GetValue(SmsCountProperty); }
            set { SetValue(SmsCountProperty, value); }
        }

        public int MaxCharsCount
        {
            get { return (int)GetValue(MaxCharsCountProperty); }
            set { SetValue(MaxCharsCountProperty, value); }
        }

        public Sms SmsReference
        {
            get { return (Sms)GetValue(SmsReferenceProperty); }
            set { SetValue(SmsReferenceProperty, value); }
        }

        public DateTimeWithTimeZone AutoSaveDate
        {
            get { return (DateTimeWithTimeZone)GetValue(AutoSaveDateProperty); }
            set { SetValue(AutoSaveDateProperty, value); }
        }

        private static object CoerceSimServiceValue(DependencyObject sender, object value)
        {
            SmsWriterControl smsWriter = sender as SmsWriterControl;
            // Only a real change triggers the save. At this point SimService still returns the old
            // service, so AutoSave writes into the store of the service being replaced.
            if (value != smsWriter.SimService)
            {
                smsWriter.OnSimServiceChanging(value as ISimService);
            }
            return value;
        }

        private static void SimServiceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SmsWriterControl smsWriter = sender as SmsWriterControl;
            if (smsWriter != null)
            {
                smsWriter.OnSimServiceChanged();
            }
        }

        private void OnSimServiceChanging(ISimService newValue)
        {
            AutoSave();
        }

        private void OnSimServiceChanged()
        {
            if (SimService != null)
            {
                // Contacts come from the new service; with no service the list is cleared.
                Contacts = SimService.PhoneContactsService.Contacts;
            }
            else
            {
                Contacts = null;
            }
        }

        private static void OnMessageChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SmsWriterControl smsWriter = sender as SmsWriterControl;
            if (smsWriter != null)
            {
                smsWriter.OnMessageChanged();
            }
        }

        private void OnMessageChanged()
        {
            // Without a service the counters keep their previous values.
            if (SimService == null)
            {
                return;
            }

            SmsLengthInfo smsLengthInfo = SimService.SmsStoreService.GetMessageInfo(Message);
            CharsCount = smsLengthInfo.PartLength;
            SmsCount = smsLengthInfo.PartCount;
            // Example: PartCount 2 and MaxPartLength 153 give MaxCharsCount 306, the capacity of
            // all parts in use. A PartLength of 0 resets the limit to 160.
            if (smsLengthInfo.PartLength == 0)
            {
                MaxCharsCount = 160;
            }
            else
            {
                MaxCharsCount = SmsCount * smsLengthInfo.MaxPartLength;
            }
        }

        #region Actions

        private void SendSms_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSend();
            e.Handled = true;
        }

        private void SaveDraft_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSave();
            e.Handled = true;
        }

        private void SendSms_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SendSms();
            // Clearing right after sending makes the next edit start a new draft instead of
            // changing the Sms just sent.
            InitializeSms();
            // Handled is reset and the same args are raised again on the parent, so ancestor
            // command bindings for the send command also run.
            e.Handled = false; // bubbling
            ContinueBubbling(sender, e);
        }

        private void SaveDraft_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SaveDraft();
            e.Handled = true;
        }

        private void ContinueBubbling(object sender, ExecutedRoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            // Parent is tried first. The templated parent is used only when Parent is null or not
            // a UIElement.
            if (element != null && !RaiseOn(element.Parent, e))
            {
                RaiseOn(element.TemplatedParent, e);
            }
        }

        /// <summary>
        /// Returns whether the event was raised, so the caller can fall back to another element.
        /// </summary>
        private static bool RaiseOn(DependencyObject element, ExecutedRoutedEventArgs e)
        {
            UIElement uiElement = element as UIElement;
            if (uiElement != null)
            {
                uiElement.RaiseEvent(e);
                return true;
            }
            return false;
        }

        #endregion

        private void InitializeSms()
        {
            // SmsReference is cleared first. When the message was not empty, assigning an empty
            // Message runs OnMessageChanged and, with a service set, resets the counters.
            SmsReference = null;
            Number = string.Empty;
            SelectedContact = null;
            Message = string.Empty;
        }

        private void SmsWriterControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            AutoSaveTimer.IsEnabled = IsVisible;
        }

        private void AutoSaveTimer_Tick(object sender, System.EventArgs e)
        {
            // Visibility is checked again on each tick. Any exception from saving stops the timer
            // until a later visibility change makes the control visible and IsVisibleChanged
            // re-enables it.
            AutoSaveTimer.IsEnabled = IsVisible;
            try
            {
                if (AutoSaveTimer.IsEnabled)
                {
                    AutoSave();
                }
            }
            catch
            {
                AutoSaveTimer.IsEnabled = false;
            }
        }

        private void AutoSave()
        {
            // Saves only with the setting on, a service and non-empty text. It also needs either
            // no draft yet or a draft whose number or text differs from the editor, so an
            // unchanged editor does not restamp the draft on every tick.
            if (Properties.Settings.Default.AutoSaveDrafts && CanAutoSave())
            {
                // SPEC: "Sms en cours d'edition" on Win1
                if (SmsReference == null || SmsReference.User.Number != Number || SmsReference.Message != Message)
                {
                    SaveDraft();
                }
            }
        }

        private void SendSms()
        {
            // Sending an edited draft reuses that same Sms object; otherwise a new one is built.
            Sms sms = SmsReference ?? new Sms();
            SetSmsUser(sms);
            sms.Message = Message;
            // The service and Sms are held in locals because SmsReference and the editor are
            // cleared as soon as this method returns, possibly before the background delegate
            // runs.
            ISmsStoreService smsStoreService = SimService.SmsStoreService;
            smsStoreService.TaskManager.ExecuteBackground
                (
                    delegate
                    {
                        smsStoreService.SendSms(sms);
                    }
                );
        }

        private void SaveDraft()
        {
            // The Sms is added to the store only once, on the first save; later saves change the
            // same object in place.
            if (SmsReference == null)
            {
                SmsReference = new Sms();
                SimService.SmsStoreService.AddDraft(SmsReference);
            }
            Sms sms = SmsReference;
            SetSmsUser(sms);
            sms.Message = Message;
            // Each save stamps the draft with the current time and marks it unread; AutoSaveDate
            // shows that time.
            sms.DateTimeOffSet = DateTimeWithTimeZone.Now;
            sms.IsRead = false;
            AutoSaveDate = sms.DateTimeOffSet;
        }

        private void SetSmsUser(Sms sms)
        {
            // A selected contact takes priority over the typed Number, and the contact's own
            // number is used.
            if (SelectedContact == null)
            {
                sms.User = new SmsNumber { Number = Number };
            }
            else
            {
                sms.Contact = SelectedContact;
                sms.User = new SmsNumber { Number = SelectedContact.Number };
            }
            // Runs after the number is set, so the type matches the final number.
            sms.User.UpdateNumberType();
        }

        /// <summary>
        /// Saving a draft needs a service and at least one of: a contact, a valid number or some
        /// text.
        /// </summary>
        private bool CanSave()
        {
            return
                SimService != null &&
                (SelectedContact != null || IsNumberOk(Number) || !string.IsNullOrEmpty(Message));
        }

        /// <summary>
        /// Auto-save requires text only, so a recipient without text is never auto-saved.
        /// </summary>
        private bool CanAutoSave()
        {
            return
                SimService != null &&
                !string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Sending needs a service and a recipient, but the message may be empty.
        /// </summary>
        private bool CanSend()
        {
            return
                SimService != null &&
                (SelectedContact != null || IsNumberOk(Number));
        }

        private bool IsNumberOk(string number)
        {
            // A number is valid when it matches the shared phone number pattern, the same one
            // PhoneNumbersInfo exposes.
            return number.IsRegexMatch(SmsNumber.PhoneNumberHelper.PhoneNumberPattern);
        }
    }
}
