using BradaBex;
using DORLATO.Dashboard.Core.BusinessEntities;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using DORLATO.Dashboard.Plugins.Mobile.Zte.Properties;
using System;
using System.Net;

namespace DORLATO
{
    /// <summary>
    /// Class used to convert enumerations from the native module to the dashboard ones.
    /// </summary>
    internal static class NdisConversions
    {
        #region Methods

        /// <summary>
        /// Converts the native module's callback status code.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>Returns the converted status.</returns>
        public static ModemEvent ToEventCode(int status)
        {
            return (ModemEvent)status;
        }

        /// <summary>
        /// Converts ZTE connection state.
        /// </summary>
        /// <param name="connectionState">State of the connection.</param>
        /// <returns>Returns the converted connection state.</returns>
        public static ConnectionState MapConnectionState(int connectionState)
        {
            switch (connectionState)
            {
                case 0: return ConnectionState.Connected;
                case 1: return ConnectionState.Disconnected;
                case 2: return ConnectionState.Connecting;
                default: return ConnectionState.Unknown;
            }
        }

        /// <summary>
        /// Converts PELLALIN connection state.
        /// </summary>
        /// <param name="connectionState">State of the connection.</param>
        /// <returns>Returns the converted connection state.</returns>
        public static ConnectionState MapConnectionStateChar(int connectionState)
        {
            switch ((char)connectionState)
            {
                case '0': return ConnectionState.Disconnected;
                case '1': return ConnectionState.Connected;
                case '2': return ConnectionState.Connecting;
                case '3': return ConnectionState.Suspended;
                case '4': return ConnectionState.Disconnecting;
                default: return ConnectionState.Unknown;
            }
        }

        /// <summary>
        /// Converts dashboard auth type to ZTE auth type.
        /// </summary>
        /// <param name="properties">Type of the connection.</param>
        /// <returns>Returns the converted authentication type, or null if none.</returns>
        private static int? ToZteAuthType(RasProperties properties)
        {
            if (properties.IsChap && properties.IsPap)
            {
                return 2;
            }
            else if (properties.IsPap)
            {
                return 0;
            }
            else if (properties.IsChap)
            {
                return 1;
            }

            return null;
        }

        /// <summary>
        /// Converts dashboard management pane properties to ZTE ndis params.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <returns>Returns the converted ndis params.</returns>
        public static NdisConnectParams BuildConnectParams(RasProperties properties)
        {
            NdisConnectParams connType = new NdisConnectParams();
            _NDIS_Entry_Parma ndisParams = new _NDIS_Entry_Parma();
            int? authType = ToZteAuthType(properties);

            if (authType.HasValue)
            {
                ndisParams.AuthPref = (uint)authType.Value;
                connType.SetFlags(connType.GetFlags() | NdisConnectFlags.CONNECTION_FLAG_AUTH_PREFERENCE);
            }

            if (!string.IsNullOrEmpty(properties.DialProperties.Password))
            {
                connType.SetFlags(connType.GetFlags() | NdisConnectFlags.CONNECTION_FLAG_USRID_PASSWORD);
            }

            if (!string.IsNullOrEmpty(properties.DialProperties.UserName))
            {
                connType.SetFlags(connType.GetFlags() | NdisConnectFlags.CONNECTION_FLAG_USRID);
            }

            if (!string.IsNullOrEmpty(properties.Networking.DnsIpAddress))
            {
                IPAddress ip = IPAddress.Parse(properties.Networking.DnsIpAddress);
                ndisParams.PrimaryDnsPref = ip.GetAddressBytes();
                connType.SetFlags(connType.GetFlags() | NdisConnectFlags.CONNECTION_FLAG_PRIMARY_DNS_PREFERENCE);
            }

            connType.SetParameters(ndisParams);

            return connType;
        }

        /// <summary>
        /// Converts NdisApiState to dashboard connection error info.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <returns>Returns the connection error info.</returns>
        public static ConnectionErrorInfo BuildErrorInfo(uint errorCode)
        {
            // Find the related documented error message if any.
            string documentedMessage = GetCommonErrorMessage(errorCode);

            return new ConnectionErrorInfo(
                errorCode,
                documentedMessage,
                ConnectionState.Unknown,
                GlobalSettings.Default.CanConnectOnError,
                GlobalSettings.Default.CanDisconnectOnError
                );
        }

        /// <summary>
        /// Gets the common error message.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <returns>Returns the error message.</returns>
        private static string GetCommonErrorMessage(uint errorCode)
        {
            switch (errorCode)
            {
                default:
                    return null;
            }
        }
        #endregion
    }
}
