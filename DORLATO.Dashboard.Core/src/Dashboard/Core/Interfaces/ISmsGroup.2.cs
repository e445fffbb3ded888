/*
 * Named group of Sms items with an integer reference; all three members are settable.
 */
using DORLATO.DashBoard.Core.BusinessEntities;
using System.Collections.ObjectModel;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface ISmsGroup
    {
        int Reference { get; set; }

        string Name { get; set; }

        Collection<Sms> SmsCollection { get; set; }
    }
}
