/*
 * View state for picking phone contacts: a single selected contact, a multi-selection list and a
 * filter string, each with change notification.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.BusinessEntities.SmsControlView
{
    public class PhoneContactsView : BaseSmsView
    {
        private PhoneContact _selectedContact;
        private IList<PhoneContact> _selectedContactsList;
        private String _filter;

        public PhoneContact SelectedContact
        {
            get { return _selectedContact; }
            set { SetProperty<PhoneContact>("SelectedContact", ref _selectedContact, value); }
        }

        public IList<PhoneContact> SelectedContactsList
        {
            get { return _selectedContactsList; }
            set { SetProperty<IList<PhoneContact>>("SelectedContactsList", ref _selectedContactsList, value); }
        }

        public String Filter
        {
            get { return _filter; }
            set { SetProperty<String>("Filter", ref _filter, value); }
        }

        /// <summary>
        /// Highest priority value among the views shown, so it sorts after chat (0), new SMS (1)
        /// and group (3) views.
        /// </summary>
        public override int Priority
        {
            get { return 5; }
        }

        /// <summary>
        /// Equality depends only on the type, so all contact views compare equal and share the
        /// constant hash below.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            return obj is PhoneContactsView;
        }

        public override Int32 GetHashCode()
        {
            return 1;
        }
    }
}
