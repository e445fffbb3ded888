using DORLATO.Dashboard.Client.Windows;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.ViewModel
{
    internal partial class PhoneContactsViewModel
    {
        /// <summary>
        /// Asks the name (and the number, given as proposal) of a new contact, then writes it to
        /// the SIM phone book in the background.
        /// </summary>
        public void AddContact(string number, IWindow ownerWindow)
        {
            var window = new PhoneContactWindow { ContactNumber = number, PreferredOwner = ownerWindow };
            if (window.ShowModal())
            {
                var contact = new PhoneContact { Name = window.ContactName, Number = window.ContactNumber };
                TaskManager.ExecuteBackground(() => PhoneContactsService.Add(contact));
            }
        }

        /// <summary>
        /// Edits a contact's name and number, then writes the change to the SIM phone book in the
        /// background.
        /// </summary>
        public void UpdateContact(PhoneContact contact, IWindow ownerWindow)
        {
            var window = new PhoneContactWindow { ContactName = contact.Name, ContactNumber = contact.Number, PreferredOwner = ownerWindow };
            if (window.ShowModal())
            {
                contact.Name = window.ContactName;
                contact.Number = window.ContactNumber;
                TaskManager.ExecuteBackground(() => PhoneContactsService.Update(contact));
            }
        }

        private void DeleteContact(PhoneContact contact)
        {
            TaskManager.ExecuteBackground(() => PhoneContactsService.Delete(contact));
        }
    }
}
