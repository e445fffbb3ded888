using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using System.Net.NetworkInformation;
using DORLATO.Dashboard.ClientCommands;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.UI;
using DORLATO.Dashboard.UI.Helpers;

namespace DORLATO.Dashboard.Client.ViewModel
{
    internal partial class PhoneContactsViewModel
    {
        #region Properties

        /// <summary>
        /// Phone contacts service
        /// </summary>
        public IPhoneContactsService PhoneContactsService { get; set; }

        /// <summary>
        /// Gets or sets the task manager.
        /// </summary>
        /// <value>The task manager.</value>
        public ITaskManager TaskManager { get; set; }

        /// <summary>
        /// Determines whether the phone contacts are ready
        /// </summary>
        public bool IsReady
        {
            get
            {
                // A missing service reads as not ready instead of throwing.
                return PhoneContactsService != null && PhoneContactsService.IsReady;
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Determines whether phone contacts can be executed
        /// </summary>
        /// <returns>True if phone contact actions could be executed; false otherwise</returns>
        public bool CanExecute()
        {
            return PhoneContactsService != null && PhoneContactsService.CanExecute();
        }

        /// <summary>
        /// Refreshes service
        /// </summary>
        public void Refresh()
        {
            // Unlike IsReady and CanExecute, this does not check the service for null.
            PhoneContactsService.RefreshImmediatly(true);
        }

        /// <summary>
        /// Deletes contacts
        /// </summary>
        /// <param name="contacts">Contacts</param>
        /// <param name="ownerWindow">Owner window</param>
        public void DeleteContacts(IList<PhoneContact> contacts, IWindow ownerWindow)
        {
            // Null or empty lists return before any confirmation is shown.
            if (contacts == null || contacts.Count == 0)
            {
                return;
            }

            string message;

            // A single contact gets a message with its name; several get one generic message.
            if (contacts.Count == 1)
            {
                message = string.Format(GlobalResources.ContactDeletion, contacts[0].Name);
            }
            else
            {
                message = GlobalResources.MultipleContactsDeletion;
            }

            if (Root.NotificationHandler.Ask(ownerWindow, WindowIdentifiers.DefaultAsk, message, false))
            {
                // One confirmation covers the whole list, then each contact is deleted separately.
                foreach (PhoneContact contact in contacts)
                {
                    DeleteContact(contact);
                }
            }
        }

        /// <summary>
        /// Export contacts
        /// </summary>
        /// <param name="contacts">Contacts to be exported</param>
        public void Export(IList<PhoneContact> contacts)
        {
            if (contacts == null || contacts.Count == 0)
            {
                return;
            }

            string path = null;

            // The path starts as null and is filled in by the dialog; if the dialog is cancelled,
            // nothing is written.
            if (DialogHelper.SaveFile(ref path, FileDialogFiltersRes.VCard))
            {
                string vCard = PhoneContactsService.VCardHelper.Serialize(contacts);
                // Overwrites any existing file, and writes UTF-8 without a byte order mark.
                File.WriteAllText(path, vCard);
            }
        }

        /// <summary>
        /// Executes action in background
        /// </summary>
        /// <param name="action">Action</param>
        /// <param name="contact">Contact</param>
        private void ExecuteBackground(Procedure<PhoneContact> action, PhoneContact contact)
        {
            // The contact is captured in the closure so the action runs later on the background
            // task with that same instance.
            TaskManager.ExecuteBackground(() => action.Invoke(contact));
        }

        /// <summary>
        /// Executes action in background
        /// </summary>
        /// <typeparam name="TResult">Return type</typeparam>
        /// <param name="action">Action</param>
        /// <param name="contact">Contact</param>
        private void ExecuteBackground<TResult>(Function<PhoneContact, TResult> action, PhoneContact contact)
        {
            TaskManager.ExecuteBackground(() => action.Invoke(contact));
        }

        #endregion
    }
}
