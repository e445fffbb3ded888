using System;

namespace DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration
{
    /// <summary>
    /// Exposes the Wifi Configuration
    /// </summary>
    public interface IWifiConfiguration
    {
        /// <summary>
        /// Gets a value indicating if Wifis that match the corporate pattern should be automatically created
        /// </summary>
        Boolean AutoCreateCorporateWifi { get; }

        /// <summary>
        /// Gets a value indicating if default Wifi connections should connect automatically
        /// </summary>
        Boolean IsDefaultAutoConnect { get; }

        /// <summary>
        /// Gets a value indicating if dongle Wifi connections should connect automatically
        /// </summary>
        Boolean IsDongleAutoConnect { get; }

        /// <summary>
        /// Gets a value indicating if partner Wifi connections should connect automatically
        /// </summary>
        Boolean IsPartnerAutoConnect { get; }

        /// <summary>
        /// Gets a value indicating if corporate Wifi connections should connect automatically
        /// </summary>
        Boolean IsCorporateAutoConnect { get; }
    }
}
