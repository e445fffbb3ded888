/*
 * Backs a WPF editor for composing one SMS. The user picks a contact or types a number, writes
 * text, then sends it or saves it as a draft. The SimService property drives the control:
 * assigning it loads the contact list, and the service's store computes message sizes, keeps
 * drafts and sends messages. SmsReference holds the draft being edited, so repeated saves update
 * that one Sms object instead of adding new ones. Autosave runs on a 15-second timer and when the
 * control is hidden. After a send, every input field is reset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.Settings.UserScope;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Client.Controls.SmsControls
{
	public partial class SmsWriterControl : TSUserControl
	{
		/// <summary>
		/// Registered with a coerce callback and a change callback; coercion runs before the new
		/// value is stored, so it can still see the old service.
		/// </summary>
		public static readonly DependencyProperty SimServiceProperty =
			DependencyProperty.Register("SimService", typeof(ISimService), typeof(SmsWriterControl), new UIPropertyMetadata(null, SimServiceChanged, CoerceSimServiceValue));

		public static readonly DependencyProperty NumberProperty =
			DependencyProperty.Register("Number", typeof(string), typeof(SmsWriterControl), new UIPropertyMetadata(string.Empty));

		public static readonly DependencyProperty MessageProperty =
			DependencyProperty.Register("Message", typeof(string), typeof(SmsWriterControl), new UIPropertyMetadata(string.Empty, OnMessageChanged));

		public static readonly DependencyProperty CharsCountProperty =
			DependencyProperty.Register("CharsCount", typeof(int), typeof(SmsWriterControl), new UIPropertyMetadata(0));

		public static readonly DependencyProperty SmsCountProperty =
			DependencyProperty.Register("SmsCount", typeof(int), typeof(SmsWriterControl), new UIPropertyMetadata(1));

		/// <summary>
		/// The default of 160 matches the limit OnMessageChanged restores when the text measures as
		/// empty.
		/// </summary>
		public static readonly DependencyProperty MaxCharsCountProperty =
			DependencyProperty.Register("MaxCharsCount", typeof(int), typeof(SmsWriterControl), new UIPropertyMetadata(160));

		public static readonly DependencyProperty AutoSaveDateProperty =
			DependencyProperty.Register("AutoSaveDate", typeof(DateTimeWithTimeZone), typeof(SmsWriterControl));

		public static readonly DependencyProperty ContactsProperty =
			DependencyProperty.Register("Contacts", typeof(IEnumerable<PhoneContact>), typeof(SmsWriterControl));

		public static readonly DependencyProperty SelectedContactProperty =
			DependencyProperty.Register("SelectedContact", typeof(PhoneContact), typeof(SmsWriterControl));

		public static readonly DependencyProperty SmsReferenceProperty =
			DependencyProperty.Register("SmsReference", typeof(Sms), typeof(SmsWriterControl));

		public readonly DispatcherTimer AutoSaveTimer;

		public SmsWriterControl()
		{
			InitializeComponent();

			// The timer starts running at construction; the visibility handler later turns it on
			// and off.
			AutoSaveTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(15) };
			AutoSaveTimer.Tick += AutoSaveTimer_Tick;
			AutoSaveTimer.IsEnabled = true;

			IsVisibleChanged += SmsWriterControl_IsVisibleChanged;
		}

		#region Properties

		public ISimService SimService
		{
			get
			{
				return (ISimService)GetValue(SimServiceProperty);
			}

			set
			{
				SetValue(SimServiceProperty, value);
			}
		}

		public PhoneContact SelectedContact
		{
			get
			{
				return (PhoneContact)GetValue(SelectedContactProperty);
			}

			set
			{
				SetValue(SelectedContactProperty, value);
			}
		}

		public IEnumerable<PhoneContact> Contacts
		{
			get
			{
				return (IEnumerable<PhoneContact>)GetValue(ContactsProperty);
			}

			set
			{
				SetValue(ContactsProperty, value);
			}
		}

		public string Number
		{
			get
			{
				return (string)GetValue(NumberProperty);
			}

			set
			{
				SetValue(NumberProperty, value);
			}
		}

		public string Message
		{
			get
			{
				return (string)GetValue(MessageProperty);
			}

			set
			{
				SetValue(MessageProperty, value);
			}
		}

		public int CharsCount
		{
			get
			{
				return (int)GetValue(CharsCountProperty);
			}

			set
			{
				SetValue(CharsCountProperty, value);
			}
		}

		public int SmsCount
		{
			get
			{
				return (int)GetValue(SmsCountProperty);
			}

			set
			{
				SetValue(SmsCountProperty, value);
			}
		}

		public int MaxCharsCount
		{
			get
			{
				return (int)GetValue(MaxCharsCountProperty);
			}

			set
			{
				SetValue(MaxCharsCountProperty, value);
			}
		}

		public Sms SmsReference
		{
			get
			{
				return (Sms)GetValue(SmsReferenceProperty);
			}

			set
			{
				SetValue(SmsReferenceProperty, value);
			}
		}

		public DateTimeWithTimeZone AutoSaveDate
		{
			get
			{
				return (DateTimeWithTimeZone)GetValue(AutoSaveDateProperty);
			}

			set
			{
				SetValue(AutoSaveDateProperty, value);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// At this point SimService still returns the old service, so AutoSave saves any pending
		/// draft through the service being replaced. The reference comparison skips this for
		/// same-value assignments, and the value passes through unchanged.
		/// </summary>
		private static object CoerceSimServiceValue(DependencyObject sender, object value)
		{
			SmsWriterControl smsWriterControl = sender as SmsWriterControl;
			if (value != smsWriterControl.SimService)
			{
				smsWriterControl.OnSimServiceChanging(value as ISimService);
			}

			return value;
		}

		private static void SimServiceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			SmsWriterControl smsWriterControl = sender as SmsWriterControl;
			if (smsWriterControl != null)
			{
				smsWriterControl.OnSimServiceChanged();
			}
		}

		private void OnSimServiceChanging(ISimService newValue)
		{
			AutoSave();
		}

		/// <summary>
		/// Contacts is replaced, not merged; clearing the service also clears the list.
		/// </summary>
		private void OnSimServiceChanged()
		{
			if (SimService != null)
			{
				Contacts = SimService.PhoneContactsService.Contacts;
			}
			else
			{
				Contacts = null;
			}
		}

		private static void OnMessageChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			SmsWriterControl smsWriterControl = sender as SmsWriterControl;
			if (smsWriterControl != null)
			{
				smsWriterControl.OnMessageChanged();
			}
		}

		/// <summary>
		/// Without a service, the counts keep their previous values. If the store returns
		/// PartLength 40, PartCount 2 and MaxPartLength 153, then CharsCount is 40, SmsCount is 2
		/// and MaxCharsCount is 2 × 153 = 306.
		/// </summary>
		private void OnMessageChanged()
		{
			if (SimService == null)
			{
				return;
			}

			var smsLengthInfo = SimService.SmsStoreService.GetMessageInfo(Message);
			CharsCount = smsLengthInfo.PartLength;
			SmsCount = smsLengthInfo.PartCount;
			if (smsLengthInfo.PartLength == 0)
			{
				MaxCharsCount = 160;
			}
			else
			{
				MaxCharsCount = SmsCount * smsLengthInfo.MaxPartLength;
			}
		}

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

		/// <summary>
		/// SendSms reads the fields before InitializeSms clears them, so swapping these calls would
		/// send an empty message. Marking the command unhandled and bubbling it lets ancestor
		/// elements react to the send too.
		/// </summary>
		private void SendSms_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SendSms();
			InitializeSms();

			e.Handled = false;
			CommandsHelper.ContinueBubbling(sender, e);
		}

		private void SaveDraft_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SaveDraft();
			e.Handled = true;
		}

		/// <summary>
		/// Clearing SmsReference makes the next save create a fresh draft. Resetting Message also
		/// reruns OnMessageChanged, which restores the 160 limit.
		/// </summary>
		private void InitializeSms()
		{
			SmsReference = null;
			Number = string.Empty;
			SelectedContact = null;
			Message = string.Empty;
		}

		/// <summary>
		/// Hiding stops the timer and saves once, so text typed since the last tick is not lost.
		/// </summary>
		private void SmsWriterControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			AutoSaveTimer.IsEnabled = IsVisible;
			if (!IsVisible)
			{
				AutoSave();
			}
		}

		/// <summary>
		/// Each tick rechecks visibility. Any exception during a save stops the timer until the
		/// next visibility change turns it back on.
		/// </summary>
		private void AutoSaveTimer_Tick(object sender, EventArgs e)
		{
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

		/// <summary>
		/// A save happens only when the user setting is on, a service exists and the text is
		/// non-empty. It also needs either no draft yet, or a draft whose stored number or text
		/// differs from the current fields; this avoids re-saving and re-stamping unchanged drafts.
		/// </summary>
		private void AutoSave()
		{
			if (ClientSettings.Default.AutoSaveDrafts && CanAutoSave())
			{
				if (SmsReference == null || SmsReference.User.Number != Number || SmsReference.Message != Message)
				{
					SaveDraft();
				}
			}
		}

		/// <summary>
		/// The current draft object is reused if there is one, so the sent message becomes that
		/// draft. The lambda captures sms and the service, so the later InitializeSms does not
		/// affect the background send.
		/// </summary>
		private void SendSms()
		{
			var sms = SmsReference ?? new Sms();
			SetSmsUser(sms);
			sms.Message = Message;

			var smsStoreService = SimService.SmsStoreService;
			smsStoreService.TaskManager.ExecuteBackground(() => smsStoreService.SendSms(sms));
		}

		/// <summary>
		/// The first save creates the Sms and registers it with AddDraft. Later saves change that
		/// same object in place, refreshing its timestamp and marking it unread.
		/// </summary>
		private void SaveDraft()
		{
			if (SmsReference == null)
			{
				SmsReference = new Sms();
				SimService.SmsStoreService.AddDraft(SmsReference);
			}

			var sms = SmsReference;
			SetSmsUser(sms);
			sms.Message = Message;
			sms.DateTimeOffSet = DateTimeWithTimeZone.Now;
			sms.IsRead = false;

			AutoSaveDate = sms.DateTimeOffSet;
		}

		/// <summary>
		/// A selected contact takes precedence over the typed number. The number type is recomputed
		/// after User is replaced.
		/// </summary>
		private void SetSmsUser(Sms sms)
		{
			if (SelectedContact == null)
			{
				sms.User = new SmsNumber { Number = Number };
			}
			else
			{
				sms.Contact = SelectedContact;
				sms.User = new SmsNumber { Number = SelectedContact.Number };
			}

			sms.User.UpdateNumberType();
		}

		/// <summary>
		/// Any one of a contact, a matching number or some text is enough to save. Autosave needs
		/// text, and sending needs a recipient.
		/// </summary>
		private bool CanSave()
		{
			return SimService != null && (SelectedContact != null || IsNumberOk(Number) || !string.IsNullOrEmpty(Message));
		}

		private bool CanAutoSave()
		{
			return SimService != null && !string.IsNullOrEmpty(Message);
		}

		private bool CanSend()
		{
			return SimService != null && (SelectedContact != null || IsNumberOk(Number));
		}

		/// <summary>
		/// The number is valid only when it matches the phone number pattern from SmsNumber's
		/// helper.
		/// </summary>
		private bool IsNumberOk(string number)
		{
			return RegexHelper.IsRegexMatch(number, SmsNumber.PhoneNumberHelper.PhoneNumberPattern);
		}

		#endregion
	}
}
