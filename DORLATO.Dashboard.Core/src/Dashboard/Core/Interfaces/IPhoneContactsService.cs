namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;

    using System.Collections.Generic;
    using DORLATO.Dashboard.Core.BusinessEntities;

    public interface IPhoneContactsService : IRefreshService
    {
        /// <summary>
        /// Whether contact operations can be executed now.
        /// </summary>
        bool CanExecute();

        /// <summary>
        /// Gets a boolean indicating whether the contact service is ready to be used.
        /// </summary>
        /// <remarks>
        /// If IsReady switches to false, it could be to switch the sim contacts, a contact operation could be in progress etc.
        /// </remarks>
        bool IsReady { get; }

        /// <summary>
        /// allowUcs2 lets contacts use UCS-2 encoding.
        /// </summary>
        void InitializeEncodings(bool allowUcs2);

        IList<PhoneContact> Contacts { get; }

        SmsStore Store { get; set; }

        bool Add(DORLATO.Dashboard.Core.BusinessEntities.PhoneContact contact);

        bool Update(PhoneContact contact);

        void Delete(DORLATO.Dashboard.Core.BusinessEntities.PhoneContact contact);

        /// <summary>
        /// Locks the service, which takes it out of the ready state.
        /// </summary>
        void LockService();

        /// <summary>
        /// Links an SMS to its matching contact.
        /// </summary>
        void LinkSms(Sms sms);

        IVCardHelper VCardHelper { get; }

        event EventHandler ReadyStateChanged;
    }
}
