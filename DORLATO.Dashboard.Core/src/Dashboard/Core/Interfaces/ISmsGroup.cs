/*
 * Names a group of SMS with a settable reference number and name, and holds the messages in a
 * ThreadSafeList.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ISmsGroup
    {
        int Reference { get; set; }
        string Name { get; set; }
        ThreadSafeList<Sms> SmsCollection { get; set; }
    }
}
