using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized;

namespace DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration
{
    /// <summary>
    /// Exposes the SMS configuration
    /// </summary>
    public interface ISmsConfiguration
    {
        /// <summary>
        /// Gets a StringCollection containing important senders
        /// </summary>
        StringCollection ImportantSenders { get; }

        /// <summary>
        /// Gets a StringCollection containing silent senders
        /// </summary>
        StringCollection SilentSenders { get; }

        /// <summary>
        /// Gets the phone number of the SMS service center
        /// </summary>
        SmsNumber CenterNumber { get; }
        
        /// <summary>
        /// Gets the international code that dashboard uses to parse phone numbers
        /// </summary>
        string InternationalCode { get; }

    }
}
