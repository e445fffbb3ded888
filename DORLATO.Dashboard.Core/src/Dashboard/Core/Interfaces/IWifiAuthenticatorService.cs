/*
 * Service that authenticates and logs off a Wifi connection using QoS and SIM services, with
 * events around authentication and at log-off end.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IWifiAuthenticatorService : IService
    {
        /// <summary>
        /// Redeclares IsActive from IService, hiding the inherited member.
        /// </summary>
        bool IsActive { get; }

        bool IsAuthenticated { get; }

        event EventHandler AuthenticationStart;
        event EventHandler AuthenticationEnd;

        event EventHandler LogOffEnd;
        
        WifiConnection Connection { get; set; }

        IQosService QosService { get; set; }

        ISimService SimService { get; set; }

        void Initialize();
        void Authenticate(WifiConnection connection);

        void LogOff();

        /// <summary>
        /// Updates volume information of the http connection
        /// </summary>
        void Refresh();
    }
}
