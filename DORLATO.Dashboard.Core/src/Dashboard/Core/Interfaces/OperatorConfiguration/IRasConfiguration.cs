using DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration
{
    /// <summary>
    /// Exposes the configuration used to establish a dial connection
    /// </summary>
    public interface IRasConfiguration
    {
        /// <summary>
        /// Gets the Mobile connectivity name to filter the connectivity packages
        /// </summary>
        string MobileConnectivityName { get; }
        
        /// <summary>
        /// Gets the DialNumber
        /// </summary>
        string DialNumber { get; }

        /// <summary>
        /// Gets the RTC connectivity name to filter the connectivity packages
        /// </summary>
        string RtcConnectivityName { get; }

        /// <summary>
        /// Gets a value indicating if only the operator specific Apn are advisable
        /// </summary>
        bool OnlyKnownApns { get; }

        /// <summary>
        /// Gets the Apn known by the dashboard
        /// </summary>
        StringCollection KnownApns { get; }

        /// <summary>
        /// Gets the Apn unallowed by the dashboard
        /// </summary>
        StringCollection UnallowedApns { get; }
        
        /// <summary>
        /// Gets the preferred Ndis patterns known by the dashboard for the currently connected device
        /// </summary>
        StringCollection PreferredNdisPatterns { get; }

        /// <summary>
        /// Gets a value indicating if Ndis devices should be supported by the dashboard
        /// </summary>
        bool AllowNdis { get; }

        /// <summary>
        /// Translate messages based on pre-defined RasException codes
        /// ex: SIM LOCKED is translated to SIM Bloquée
        /// </summary>
        /// <param name="rasException">The RAS exception to translate</param>
        /// <param name="networkInfo">The mobile network information</param>
        /// <returns>a translation based on pre-defined RasException code. Null if no applicable translation.</returns>
        string TranslateMessage(RasException rasException, MobileNetworkInformation networkInfo);
    }
}
