/*
 * Operator SMS settings: important sender strings, the service center number, a parrot number with
 * its message and answer pattern, and an international code.
 */
using System.Collections.Specialized;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface ISmsConfiguration
    {
        StringCollection ImportantSenders { get; }
        
        SmsNumber CenterNumber { get; }

        SmsNumber ParrotNumber { get; }

        string ParrotMessage { get; }

        string ParrotAnswerPattern { get; }

        string InternationalCode { get; }
    }
}
