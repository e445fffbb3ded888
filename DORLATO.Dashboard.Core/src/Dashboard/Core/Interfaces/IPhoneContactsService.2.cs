/*
 * A startable service holding phone contacts, with add, update and delete, a settable SMS store,
 * linking of an Sms, and an immediate refresh.
 */
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IPhoneContactsService : IService
    {
        bool IsReady { get; }

        IList<PhoneContact> Contacts { get;  }
 
        SmsStore Store { get; set; }

        bool Add(PhoneContact contact);
        
        bool Update(PhoneContact contact);

        void Delete(PhoneContact contact);

        void LockService();

        void LinkSms(Sms sms);
        
        void RefreshImmediatly();
    }
}
