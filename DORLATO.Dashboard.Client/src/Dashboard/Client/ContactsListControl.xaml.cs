/*
 * Shows phone contacts through the "cvs" CollectionViewSource, filters them by typed text and runs
 * add, update and remove commands against the IPhoneContactsService in ContactsService. A change
 * to Filter passes Refresh to TaskManager.ExecuteLatest with cvs and a half-second span. Refresh
 * then runs RefreshView on the UI thread, which copies Filter into ContactName and
 * SmsNumber.Number and refreshes the view. Contacts_Filter then tests each item against those
 * copies. The CanExecute handlers enable add only when the service is set and ready, and update
 * and remove also need a selection.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Input;

using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Core.DataAccess.REST;
using DORLATO.DashBoard.Core.DataAccess.Generic;
using DORLATO.DashBoard.Core.DataAccess;
using DORLATO.DashBoard.Core.BusinessEntities;




namespace DORLATO.DashBoard.Client
{
	/// <summary>
	/// Interaction logic for ContactsListControl.xaml
	/// </summary>
	public partial class ContactsListControl : TSUserControl
	{
		#region Constructors and Destructor

		public ContactsListControl()
		{
			InitializeComponent();

			// The "cvs" resource must be a CollectionViewSource; otherwise the "as" cast leaves
			// cvs null and RefreshView fails on cvs.View.
			cvs = Resources["cvs"] as CollectionViewSource;
			// Created here because RefreshView writes the filter text into SmsNumber.Number and
			// Contacts_Filter reads it back.
			SmsNumber = new SmsNumber ();
		}

		#endregion

		#region Properties

		public CollectionViewSource cvs { get; set; }

		#endregion


		#region Dependency Properties

		public static readonly DependencyProperty ContactsServiceProperty =
			DependencyProperty.Register(
				"ContactsService", typeof(IPhoneContactsService),
				typeof(ContactsListControl),
				new UIPropertyMetadata(null));

		public IPhoneContactsService ContactsService
		{
			get { return (IPhoneContactsService)GetValue(ContactsServiceProperty); }
			set { SetValue(ContactsServiceProperty, value); }
		}

		/// <summary>
		/// Every change to Filter runs FilterChanged, which starts the delayed refresh.
		/// </summary>
		public static readonly DependencyProperty FilterProperty =
			DependencyProperty.Register(
				"Filter", typeof(string),
				typeof(ContactsListControl),
				new UIPropertyMetadata(null, FilterChanged));

		public string Filter
		{
			get { return (string)GetValue(FilterProperty); }
			set { SetValue(FilterProperty, value); }
		}

		public SmsNumber SmsNumber
		{
			get;
			private set;
		}

		/// <summary>
		/// Snapshot of Filter taken in RefreshView, so items are filtered against the text as it
		/// stood at refresh time, not as it is being typed.
		/// </summary>
		public string ContactName
		{
			get;
			private set;
		}

		#endregion
																				 
																					  
		#region Static Events Handlers
																																   
		/// <summary>
		/// Routes the static callback to the instance; a DependencyObject of any other type is
		/// ignored.
		/// </summary>
		private static void FilterChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			ContactsListControl control = obj as ContactsListControl;
			if (control != null)
				control.OnFilterChanged();
		}

		#endregion 
			
		#region Events Handlers

		private void OnFilterChanged()
		{
			TaskManager.ExecuteLatest(TimeSpan.FromSeconds(0.5), cvs, Refresh);
		}

		/// <summary>
		/// RefreshView reads the Filter dependency property and refreshes the view, so it is
		/// marshalled to the UI thread through TaskManager.InvokeInUI.
		/// </summary>
		private void Refresh()
		{
			TaskManager.InvokeInUI(RefreshView);			
		}

		#endregion

		#region Commands

		#region AddContact

		private void AddContact_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsContactsServiceReady();
			e.Handled = true;
		}

		/// <summary>
		/// A null parameter converts to an empty string, which opens an empty dialog.
		/// </summary>
		private void AddContact_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			AddContact(Convert.ToString(e.Parameter));
			e.Handled = true;
		}

		#endregion

		#region UpdateContact
		private void UpdateContact_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsContactsServiceReady() && HasSelection;
			e.Handled = true;
		}
	
		private void UpdateContact_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// A contact passed as parameter wins; otherwise the first selected contact is edited,
			// and with no selection the event stays unhandled.
			PhoneContact contact = e.Parameter as PhoneContact;
			if (contact == null)
			{
				PhoneContact[] selection = GetSelectedContacts();
				if (selection.Length == 0)
					return;
				contact = selection[0];
			}

			UpdateContact(contact);
			e.Handled = true;
		}

		#endregion
		 
		#region RemoveContact
		private void RemoveContact_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsContactsServiceReady() && HasSelection;
			e.Handled = true;
		}
		   
		private void RemoveContact_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			PhoneContact contact = e.Parameter as PhoneContact;
			// One passed contact is wrapped in an array; otherwise every selected contact is
			// taken.
			PhoneContact[] selection = contact != null ? new PhoneContact[] { contact } : GetSelectedContacts();
			if (selection.Length == 0)
				return;

			string message;
			// A single contact gets a message naming it; several get one generic message.
			if (selection.Length == 1)
				message = string.Format(Properties.Resources.ContactDeletion, selection[0].Name);
			else
				message = Properties.Resources.MultipleContactsDeletion;

			// One confirmation covers the whole batch, and each contact is deleted separately.
			if (Root.NotificationHandler.Ask(message, false))
			{
				foreach (PhoneContact each in selection)
					DeleteContact(each);
			}

			e.Handled = true;
		}

		#endregion

		#region Refresh

		/// <summary>
		/// Unlike the other commands, Refresh needs only a service, not a ready one.
		/// </summary>
		private void Refresh_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ContactsService != null;
			e.Handled = true;
		}
			
		#endregion

		#endregion

		#region Private Methods

		private void AddContact(string parameter)
		{
			PhoneContactWindow window = new PhoneContactWindow();
			if (!string.IsNullOrEmpty(parameter))
			{
				// Text matching PhoneNumberPattern prefills the number field; any other text
				// prefills the name.
				if (Utils.IsRegexMatch(parameter, SmsNumber.PhoneNumberHelper.PhoneNumberPattern))
					window.Number = parameter;
				else
					window.Name = parameter;
			}

			if (window.ShowModal())
			{
				PhoneContact contact = new PhoneContact() { Name = window.Name, Number = window.Number };
				ContactsService.Add(contact);
			}
		}

		private void UpdateContact(PhoneContact contact)
		{
			// The dialog shows FormattedNumber. On confirm, the same contact object is changed in
			// place before Update; on cancel it stays untouched.
			PhoneContactWindow window = new PhoneContactWindow() { Name = contact.Name, Number = contact.FormattedNumber };
			if (window.ShowModal())
			{
				contact.Name = window.Name;
				contact.Number = window.Number;
				ContactsService.Update(contact);
			}
		}
													
		private void DeleteContact(PhoneContact contact)
		{
			ContactsService.Delete(contact);
		}

		#endregion

		#region Private Cascade Methods

		private bool HasSelection
		{
			get { return contactsList.SelectedItems.Count > 0; }
		}

		private PhoneContact[] GetSelectedContacts()
		{
			// Copying into a new array gives a snapshot, so deleting contacts while looping over
			// it cannot disturb the loop. Every selected item must be a PhoneContact for CopyTo to
			// succeed.
			PhoneContact[] contacts = new PhoneContact[contactsList.SelectedItems.Count];
			contactsList.SelectedItems.CopyTo(contacts, 0);
			return contacts;
		}

		private bool IsContactsServiceReady()
		{
			return ContactsService != null && ContactsService.IsReady;
		}

		#endregion

		#region Private Collection Refresh

		private void RefreshView()
		{
			// While the view does not exist yet, the filter snapshots are not updated either.
			if (cvs.View != null)
			{
				ContactName = Filter;
				SmsNumber.Number = Filter;
				cvs.View.Refresh();
			}
		}

		private void Contacts_Filter(object sender, FilterEventArgs e)
		{
			PhoneContact contact = e.Item as PhoneContact;

			// A null filter snapshot accepts every contact; otherwise a contact passes when its name or its
			// number starts with the typed text, ignoring case.
			e.Accepted = 
				((ContactName == null) ||
				contact.Name.StartsWith(ContactName, StringComparison.CurrentCultureIgnoreCase) ||
				contact.Number.StartsWith(SmsNumber.Number, StringComparison.CurrentCultureIgnoreCase));
		}

		#endregion

		/// <summary>
		/// Double-click edits the first selected contact; with nothing selected it does nothing.
		/// </summary>
		private void contactsList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			PhoneContact[] phoneContacs = GetSelectedContacts();
			if (phoneContacs.Length > 0)
			UpdateContact(phoneContacs[0]);
		}
	}
}
