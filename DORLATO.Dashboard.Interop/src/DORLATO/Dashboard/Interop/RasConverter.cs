using System.Net;
using System.Net.Sockets;
using DORLATO.Dashboard.Core.BusinessEntities;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Converts between the RAS structures and the dashboard's connection entities.
    /// </summary>
    internal static class RasConverter
    {
        /// <summary>
        /// Reads a phone-book entry. Addresses are filled only where the entry's options say they
        /// are specific; the name and the dial credentials are not part of the entry.
        /// </summary>
        public static RasProperties Convert(RasEntryParams entry)
        {
            RasProperties properties = new RasProperties();
            properties.IsPap = RasConverter.HasOption(entry.Options, RasEntryOptions.RequirePAP);
            properties.IsChap = RasConverter.HasOption(entry.Options, RasEntryOptions.RequireCHAP);
            properties.IsMsChapV2 = RasConverter.HasOption(entry.Options, RasEntryOptions.RequireMsCHAP2);
            properties.PortName = entry.DeviceName;
            properties.PhoneNumber = entry.PhoneNumber;
            bool specificIp = RasConverter.HasOption(entry.Options, RasEntryOptions.SpecificIpAddr);
            bool specificNameServers = RasConverter.HasOption(entry.Options, RasEntryOptions.SpecificNameServers);
            // Setting an address also switches the Networking flags, so the flags are set last,
            // from the entry.
            if (specificIp)
            {
                properties.Networking.IpAddress = RasConverter.Convert(entry.IpAddress);
            }
            if (specificNameServers)
            {
                properties.Networking.DnsIpAddress = RasConverter.Convert(entry.DnsAddress);
                properties.Networking.WinsIpAddress = RasConverter.Convert(entry.WinsAddress);
            }
            properties.Networking.IsSpecificIpAddr = specificIp;
            properties.Networking.IsSpecificNameServers = specificNameServers;
            return properties;
        }

        /// <summary>
        /// Parses a dotted IPv4 address. An empty, unparsable or IPv6 address gives 0.0.0.0.
        /// </summary>
        public static RasIpAddr Convert(string address)
        {
            RasIpAddr result = new RasIpAddr();
            IPAddress parsed;
            if (!string.IsNullOrEmpty(address) && IPAddress.TryParse(address, out parsed) && parsed.AddressFamily == AddressFamily.InterNetwork)
            {
                byte[] bytes = parsed.GetAddressBytes();
                result.A = bytes[0];
                result.B = bytes[1];
                result.C = bytes[2];
                result.D = bytes[3];
            }
            return result;
        }

        public static string Convert(RasIpAddr address)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", address.A, address.B, address.C, address.D);
        }

        /// <summary>
        /// Builds the RasDial parameters of an entry: its name, and the user name, password and
        /// domain to dial with. An empty phone number dials the entry's own number.
        /// </summary>
        public static NativeStringRecord Convert(DialProperties dialProperties)
        {
            NativeStringRecord record = new NativeStringRecord();
            record.PrimaryName = dialProperties.EntryName;
            record.SecondaryName = dialProperties.PhoneNumber;
            record.Description = dialProperties.UserName;
            record.Target = dialProperties.Password;
            record.Tag = dialProperties.Domain;
            return record;
        }

        /// <summary>
        /// Maps a RAS step to the connection state shown for it: opening the port, reaching the
        /// device and waiting for a callback are Connecting; the authentication steps are
        /// Authenticating; projection (negotiating the network settings) is GettingInformation;
        /// the paused states wait for the user.
        /// </summary>
        public static ConnectionState Convert(RasStateChangeInfo state)
        {
            switch (state)
            {
                case RasStateChangeInfo.Connected:
                case RasStateChangeInfo.SubEntryConnected:
                    return ConnectionState.Connected;
                case RasStateChangeInfo.Disconnected:
                case RasStateChangeInfo.SubEntryDisconnected:
                    return ConnectionState.Disconnected;
                case RasStateChangeInfo.Authenticate:
                case RasStateChangeInfo.AuthRetry:
                case RasStateChangeInfo.AuthCallback:
                case RasStateChangeInfo.AuthChangePassword:
                case RasStateChangeInfo.AuthLinkSpeed:
                case RasStateChangeInfo.AuthAck:
                case RasStateChangeInfo.ReAuthenticate:
                case RasStateChangeInfo.StartAuthentication:
                    return ConnectionState.Authenticating;
                case RasStateChangeInfo.AuthNotify:
                    return ConnectionState.Notification;
                case RasStateChangeInfo.Authenticated:
                    return ConnectionState.Authenticated;
                case RasStateChangeInfo.AuthProject:
                case RasStateChangeInfo.Projected:
                case RasStateChangeInfo.LogonNetwork:
                case RasStateChangeInfo.ApplySettings:
                    return ConnectionState.GettingInformation;
                case RasStateChangeInfo.Interactive:
                case RasStateChangeInfo.RetryAuthentication:
                case RasStateChangeInfo.CallbackSetByCaller:
                case RasStateChangeInfo.PasswordExpired:
                case RasStateChangeInfo.InvokeEapUI:
                    return ConnectionState.Paused;
                case RasStateChangeInfo.OpenPort:
                case RasStateChangeInfo.PortOpened:
                case RasStateChangeInfo.ConnectDevice:
                case RasStateChangeInfo.DeviceConnected:
                case RasStateChangeInfo.AllDevicesConnected:
                case RasStateChangeInfo.PrepareForCallback:
                case RasStateChangeInfo.WaitForModemReset:
                case RasStateChangeInfo.WaitForCallback:
                case RasStateChangeInfo.CallbackComplete:
                    return ConnectionState.Connecting;
                default:
                    return ConnectionState.Unknown;
            }
        }

        private static bool HasOption(RasEntryOptions options, RasEntryOptions option)
        {
            return (options & option) == option;
        }
    }
}
