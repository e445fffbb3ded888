using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Mobile.Broadband.Properties;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;

namespace Broadband.Connectivity
{
    /// <summary>
    /// The connection's properties as a WWAN profile, and an activation error as the dashboard's
    /// error info.
    /// </summary>
    internal static class ConnectionHelpers
    {
        /// <summary>
        /// A manual profile for the access point; the subscriber is filled in from the SIM when
        /// connecting.
        /// </summary>
        public static MBNProfile ToProfile(RasProperties properties)
        {
            var credentials = new contextTypeUserLogonCred();
            if (properties.DialProperties != null)
            {
                credentials.UserName = properties.DialProperties.UserName;
                credentials.Password = properties.DialProperties.Password;
            }

            return new MBNProfile
            {
                Name = properties.AccessPointName,
                IsDefault = false,
                ProfileCreationType = MBNProfileProfileCreationType.UserProvisioned,
                ConnectionMode = MBNProfileConnectionMode.manual,
                Context = new contextType
                {
                    AccessString = properties.AccessPointName,
                    UserLogonCred = credentials,
                    Compression = contextTypeCompression.DISABLE,
                    AuthProtocol = properties.IsChap ? contextTypeAuthProtocol.CHAP : properties.IsPap ? contextTypeAuthProtocol.PAP : contextTypeAuthProtocol.NONE
                }
            };
        }

        public static ConnectionErrorInfo ToConnectionErrorInfo(uint errorCode)
        {
            return new ConnectionErrorInfo(errorCode, null, ConnectionState.Unknown, GlobalSettings.Default.CanConnectOnError, GlobalSettings.Default.CanDisconnectOnError);
        }
    }
}
