/*
 * Shows phone contacts through a CollectionViewSource taken from the control's resources, narrows
 * them by the Filter text, and passes the current selection on to a PhoneContactsView. A change to
 * Filter goes through the static callback, which schedules RefreshView on the UI thread.
 * RefreshView copies the filter into ContactName and SmsNumber.Number and then refreshes the view,
 * so Contacts_Filter runs again for each item. Contacts_Filter reads only those copies and never
 * Filter itself. On each selection change the selected items are copied into a new array and
 * assigned to PhoneContactsView.SelectedContactsList.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Client.BusinessEntities.SmsControlView;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Client.Controls.SmsControls
{
    public partial class ContactsListControl : TSUserControl
    {
        /// <summary>
        /// Identifies the ContactsService dependency property.
        /// </summary>
        public static readonly DependencyProperty ContactsServiceProperty =
            DependencyProperty.Register("ContactsService",
            typeof(IPhoneContactsService),
            typeof(ContactsListControl),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Identifies the PhoneContactsView dependency property.
        /// </summary>
        public static readonly DependencyProperty PhoneContactsViewProperty =
            DependencyProperty.Register("PhoneContactsView",
            typeof(PhoneContactsView),
            typeof(ContactsListControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Filter dependency property.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter",
            typeof(string),
            typeof(ContactsListControl),
            new UIPropertyMetadata(null, FilterChanged));

        /// <summary>
        /// Set in the constructor from the resource keyed "cvs"; the "as" cast leaves it null if
        /// that resource is not a CollectionViewSource, and RefreshView reads cvs.View without a
        /// null check.
        /// </summary>
        public CollectionViewSource cvs
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the object used to get phone contacts
        /// </summary>
        public IPhoneContactsService ContactsService
        {
            get { return (IPhoneContactsService)GetValue(ContactsServiceProperty); }
            set { SetValue(ContactsServiceProperty, value); }
        }

        public PhoneContactsView PhoneContactsView
        {
            get { return (PhoneContactsView)GetValue(PhoneContactsViewProperty); }
            set { SetValue(PhoneContactsViewProperty, value); }
        }

        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>
        /// Created in the constructor so RefreshView can write Number straight away; Number holds
        /// the same filter copy as ContactName and is matched against contact numbers.
        /// </summary>
        public SmsNumber SmsNumber {get; private set;}

        /// <summary>
        /// Copy of Filter taken in RefreshView; a null value makes Contacts_Filter accept every
        /// contact.
        /// </summary>
        public string ContactName {get; private set;}

        public ContactsListControl()
        {
            this.InitializeComponent();
            cvs = Resources["cvs"] as CollectionViewSource;
            SmsNumber = new SmsNumber();
        }
        
        #region Events handlers
        /// <summary>
        /// Static callback registered with FilterProperty; it forwards only when the changed object
        /// is a ContactsListControl.
        /// </summary>
        private static void FilterChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var control = obj as ContactsListControl;
            if(control != null) control.OnFilterChanged();
        }
        private void OnFilterChanged()
        {
            // The refresh is queued on the UI thread rather than run inline.
            TaskManager.InvokeInUI(RefreshView);
        }
        private void ContactsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(PhoneContactsView != null)
                PhoneContactsView.SelectedContactsList = GetSelectedContacts();
        }
        /// <summary>
        /// The array is sized to the selection count, so an empty selection yields an empty array
        /// rather than null.
        /// </summary>
        private PhoneContact[] GetSelectedContacts()
        {
            var list = new PhoneContact[contactsList.SelectedItems.Count];
            this.contactsList.SelectedItems.CopyTo(list, 0);
            return list;
        }

        #endregion

        private void RefreshView()
        {
            // While the view is null nothing is copied, so ContactName and SmsNumber.Number keep
            // their earlier values.
            if(cvs.View != null)
            {
                ContactName = Filter;
                SmsNumber.Number = Filter;
                cvs.View.Refresh();
            }
        }

        private void Contacts_Filter(object sender, FilterEventArgs e)
        {
            PhoneContact phoneContact = e.Item as PhoneContact;
            // A null filter snapshot accepts every contact; an empty string also matches every item,
            // since every string starts with "".
            if(ContactName == null)
            {
                e.Accepted = true;
                return;
            }
            // Prefix match on name or number: with filter "555", a contact named "Anna" with
            // number "5551234" is accepted through the number test.
            e.Accepted = (phoneContact.Name.StartsWith(ContactName, StringComparison.CurrentCultureIgnoreCase) || phoneContact.Number.StartsWith(SmsNumber.Number, StringComparison.CurrentCultureIgnoreCase));
        }
    }
}
