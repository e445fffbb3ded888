/*
 * Converts raw modem values (numeric codes, status strings, PLMN entries, SMS messages, dial
 * settings) into the dashboard's business entities, and builds some of the modem-side request
 * objects from dashboard values. Connection codes are split at 900: lower values are treated as
 * error codes and 900–903 as connection states. BuildConnectionError pairs a code's localized
 * message with the state from GetErrorState and two flags read from the settings defaults.
 * ProfileMatches and ApplyRasProperties compare and write the same profile fields through the
 * shared GetAuthMode, so the two must change together. No instance state is kept.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;
using DORLATO.Dashboard.Resources;
using DORLATO.Dashboard.Resources.Generic;
using DORLATO.Dashboard.Resources.Interop;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;

namespace Core
{
    /// <summary>
    /// All members are static and stateless; the only outside state read is the settings Default
    /// instance used for connection settings and error flags.
    /// </summary>
    internal static class DashboardConverters
    {
        /// <summary>
        /// Any value below 900 is returned as Error, with the same value copied into
        /// parsedErrorCode, so 0 also gives Error with code 0. Codes 900–903 map to states with
        /// parsedErrorCode 0. Anything else, e.g. 904 or 131078, gives Unknown.
        /// </summary>
        public static ConnectionState ParseConnectionCode(uint errorCode, out uint parsedErrorCode)
        {
            if (errorCode < 900)
            {
                parsedErrorCode = errorCode;
                return ConnectionState.Error;
            }

            // The out parameter has to be assigned on every path. Zero here accompanies both the
            // four state codes and the Unknown default.
            parsedErrorCode = 0;

            switch (errorCode)
            {
                default:
                    return ConnectionState.Unknown;

                case 900:
                    return ConnectionState.Connecting;

                case 901:
                    return ConnectionState.Connected;

                case 902:
                    return ConnectionState.Disconnected;

                case 903:
                    return ConnectionState.Disconnecting;
            }
        }

        /// <summary>
        /// Chooses the state reported alongside an error code in BuildConnectionError, its only
        /// caller. Every listed code maps to Disconnected, 900–903 repeat the mapping of
        /// ParseConnectionCode, and any other code, e.g. 1 or 4, falls through to Unknown after the
        /// switch.
        /// </summary>
        private static ConnectionState GetErrorState(uint errorCode)
        {
            switch (errorCode)
            {
                case 2:
                case 3:
                case 5:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 20:
                case 21:
                case 22:
                case 23:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                case 32:
                case 33:
                case 34:
                case 36:
                case 37:
                case 38:
                case 39:
                case 40:
                case 41:
                case 42:
                case 43:
                case 44:
                case 45:
                case 81:
                case 112:
                case 113:
                case 114:
                case 115:
                case 65537:
                case 65538:
                case 65539:
                case 65567:
                case 65568:
                case 65569:
                case 131078:
                case 131079:
                case 131080:
                case 131081:
                case 131082:
                case 131085:
                case 131087:
                case 131089:
                    return ConnectionState.Disconnected;

                case 900:
                    return ConnectionState.Connecting;

                case 901:
                    return ConnectionState.Connected;

                case 902:
                    return ConnectionState.Disconnected;

                case 903:
                    return ConnectionState.Disconnecting;
            }

            return ConnectionState.Unknown;
        }

        /// <summary>
        /// Strict comparison: only 1 is true, so 2 or -1 read as false just like 0.
        /// </summary>
        public static bool IsEnabledFlag(int value)
        {
            return value == 1;
        }

        /// <summary>
        /// Inverse of IsEnabledFlag: true becomes 1 and false becomes 0.
        /// </summary>
        public static int BoolToInt(bool value)
        {
            return value ? 1 : 0;
        }

        public static bool IsZero(int value)
        {
            return value == 0;
        }

        /// <summary>
        /// Status strings are tested in order with ordinal, case-sensitive equality. The first
        /// decoded value throws SimFailureException and the next three map to Ready, Pin and Puk.
        /// Anything unmatched throws SimGeneralException, so callers must be prepared for
        /// exceptions on unexpected input rather than a default state.
        /// </summary>
        public static SimLockState ParseSimLockState(string hwStatus)
        {
            if (hwStatus == StringLookup.DecodeString(1767621536))
                throw new SimFailureException();

            if (hwStatus == StringLookup.DecodeString(1767621562))
                return SimLockState.Ready;

            if (hwStatus == StringLookup.DecodeString(1767621708))
                return SimLockState.Pin;

            if (hwStatus == StringLookup.DecodeString(1767621702))
                return SimLockState.Puk;

            // The raw status is put into the message so an unrecognised value can be seen in the
            // exception text.
            var msg = string.Format(SimErrorMessages.PinState, hwStatus);
            throw new SimGeneralException(msg);
        }

        /// <summary>
        /// Returns false only for an exact ordinal match with the decoded marker string. Every
        /// other input, differing case included, returns true.
        /// </summary>
        internal static bool IsNotNoneValue(string s)
        {
            return s != StringLookup.DecodeString(1767621720);
        }

        /// <summary>
        /// 0 gives UMTSOnly and 2 gives MultiMode; every other value, e.g. 1, 3 or -5, gives
        /// Artemis. MapSwitcherMode maps the same enum from a different numbering, so the two are
        /// not interchangeable.
        /// </summary>
        internal static SwitcherMode IntToSwitcherMode(int hwAuto)
        {
            switch (hwAuto)
            {
                case 0:
                    return SwitcherMode.UMTSOnly;

                case 2:
                    return SwitcherMode.MultiMode;

                default:
                    return SwitcherMode.Artemis;
            }
        }

        /// <summary>
        /// When download, upload and connect time are all zero, ConnectionStats.Empty is returned
        /// instead of a new object. Otherwise the counters are copied as Volume consumption and the
        /// seconds become a TimeSpan, e.g. 90 becomes 1 minute 30 seconds.
        /// </summary>
        internal static ConnectionStats ToConnectionStats(TrafficStats trafficStats)
        {
            if (trafficStats.CurrentDownload == 0 && trafficStats.CurrentUpload == 0 && trafficStats.CurrentConnectTime == 0)
                return ConnectionStats.Empty;

            return new ConnectionStats
            {
                ConsumptionType = UnitType.Volume, 
                TotalBytesReceived = trafficStats.CurrentDownload, 
                TotalBytesSent = trafficStats.CurrentUpload, 
                Duration = new DORLATO.DashBoard.Core.BusinessEntities.SerializableTimeSpan() { TimeSpan = TimeSpan.FromSeconds(trafficStats.CurrentConnectTime)}, 
            };
        }

        /// <summary>
        /// true gives ConnectMode 0 and false gives 1. The idle time is truncated to whole seconds
        /// by the int cast, e.g. 90.7 s becomes 90. MTU is taken unchanged from the settings.
        /// </summary>
        internal static ConnectionSettings BuildConnectionSettings(bool value)
        {
            return new ConnectionSettings
            {
                ConnectMode = value ? 0 : 1, 
                MaxIdelTime = (int)WebTrotterSettings.Default.MaxIdleTime.TotalSeconds, 
                MTU = WebTrotterSettings.Default.Mtu, 
            };
        }

        /// <summary>
        /// Convert.ToInt32 on a bool yields 1 for true and 0 for false.
        /// </summary>
        internal static MobileDataSwitch BuildMobileDataSwitch(bool value)
        {
            return new MobileDataSwitch
            {
                DataSwitch = Convert.ToInt32(value), 
            };
        }

        /// <summary>
        /// Buckets are tested in ascending order, so the first matching bound wins: at most 19
        /// gives 0, 20–39 gives 1, 40–59 gives 2, 60–79 gives 20, and 80 or more gives 31. For
        /// example, 65 gives 20; any negative input gives 0.
        /// </summary>
        internal static uint MapSignalStrength(int signalBars)
        {
            if (signalBars <= 19)
                return 0;

            if (signalBars <= 39)
                return 1;

            if (signalBars <= 59)
                return 2;

            if (signalBars <= 79)
                return 20;

            return 31;
        }

        /// <summary>
        /// Uses the same output scale as MapSignalStrength from a small input: at most 1 gives 0, 2
        /// gives 1, 3 gives 2, 4 gives 20, and 5 or more gives 31.
        /// </summary>
        internal static uint MapQualityToLevel(int signalBars)
        {
            if (signalBars <= 1)
                return 0;
            
            if (signalBars <= 2)
                return 1;
            
            if (signalBars <= 3)
                return 2;
            
            if (signalBars <= 4)
                return 20;
            
            return 31;
        }

        /// <summary>
        /// An empty string gives Unknown, and two decoded strings give GSM and HSPA. Every other
        /// value, including unrecognised ones, falls through to WCDMA. ToNetworkOperators uses this
        /// for each entry's Rat.
        /// </summary>
        internal static MobileAccessTechnology ParseAccessTechnology(string covString)
        {
            if (covString == string.Empty)
                return MobileAccessTechnology.Unknown;

            if (covString == StringLookup.DecodeString(1767621714))
                return MobileAccessTechnology.GSM;

            if (covString == StringLookup.DecodeString(1767621738))
                return MobileAccessTechnology.HSPA;

            return MobileAccessTechnology.WCDMA;
        }

        /// <summary>
        /// GSM and EGPRS give 0 and HSPA gives 7. Everything else, including WCDMA, CDMA and
        /// Unknown, gives 2.
        /// </summary>
        internal static int GetTechnologyCode(MobileAccessTechnology tech)
        {
            switch (tech)
            {
                case MobileAccessTechnology.GSM:
                case MobileAccessTechnology.EGPRS:
                    return 0;

                case MobileAccessTechnology.HSPA:
                    return 7;

                default:
                    return 2;
            }
        }

        /// <summary>
        /// Groups the AccessTechnology string constants into the coarser MobileAccessTechnology
        /// values. A null or unlisted string reaches the default branch and gives Unknown.
        /// </summary>
        internal static MobileAccessTechnology ParseTechnologyName(string technology)
        {
            switch (technology)
            {
                case AccessTechnology.GSM:
                case AccessTechnology.GPRS:
                    return MobileAccessTechnology.GSM;
                    
                case AccessTechnology.EGPRS:
                    return MobileAccessTechnology.EGPRS;

                case AccessTechnology.WCDMA:
                case AccessTechnology.HSDPA:
                    return MobileAccessTechnology.WCDMA;

                case AccessTechnology.IS95A:
                case AccessTechnology.IS95B:
                case AccessTechnology.CdmaONEx:
                case AccessTechnology.EvDO:
                case AccessTechnology.CdmonEx_Evdo:
                case AccessTechnology.EvDOrle:
                case AccessTechnology.CdmonEx_EvdoRelA:
                case AccessTechnology.EvDOrev0:
                case AccessTechnology.AMPS:
                case AccessTechnology.MCell:
                case AccessTechnology.Paging:
                case AccessTechnology.hMCell:
                case AccessTechnology.hPCS:
                case AccessTechnology.hIMSI11:
                case AccessTechnology.AGPS:
                case AccessTechnology.AGSP_SPS:
                case AccessTechnology.Iden:
                case AccessTechnology.Idena:
                    return MobileAccessTechnology.CDMA;

                case AccessTechnology.GSMCompact:
                    return MobileAccessTechnology.GSMCompact;

                case AccessTechnology.HSDPASupport:
                case AccessTechnology.HSUPASupport:
                    return MobileAccessTechnology.HSPA;

                default:
                    return MobileAccessTechnology.Unknown;
            }
        }

        /// <summary>
        /// 1 gives Artemis and 4 gives MultiMode; every other value, including 0 and 2, gives
        /// UMTSOnly.
        /// </summary>
        internal static SwitcherMode MapSwitcherMode(int hwAuto)
        {
            switch (hwAuto)
            {
                case 1:
                    return SwitcherMode.Artemis;

                case 4:
                    return SwitcherMode.MultiMode;
            }
            return SwitcherMode.UMTSOnly;
        }

        /// <summary>
        /// A plain cast with no range check, so values outside the enum's defined members pass
        /// through unchanged.
        /// </summary>
        internal static RegistrationState CastRegistrationState(int stat)
        {
            return (RegistrationState)stat;
        }

        /// <summary>
        /// Produces one NetworkOperator per PLMN entry, in input order. The list is preallocated to
        /// the input length.
        /// </summary>
        internal static IList<NetworkOperator> ToNetworkOperators(PlmnInformation[] plmnInformations)
        {
            var operators = new List<NetworkOperator>(plmnInformations.Length);

            foreach (var plmn in plmnInformations)
            {
                int code;

                // A numeric string such as "26201" gives 26201; an empty or non-numeric value
                // gives -1 instead of failing.
                if (!int.TryParse(plmn.Numeric, out code))
                    code = -1;
                
                string name;

                // The full name is preferred, and the short name is used only when the full name
                // is null, so an empty full name is kept as is.
                name = plmn.FullName ?? plmn.ShortName;
      
                var op = new NetworkOperator
                         {
                             Code = code,
                             Name = name,
                             CurrentTechnology = ParseAccessTechnology(plmn.Rat)
                         };
                operators.Add(op);
            }

            return operators;
        }

        /// <summary>
        /// All gives 1, Wcdma 2, HighSpeed 3, EGprs 4 and Gsm 5. Any unlisted choice gives 0
        /// through the default branch.
        /// </summary>
        public static int GetTechnologyChoiceIndex(MobileAccessTechnologyChoice accessTechnology)
        {
            switch (accessTechnology)
            {
                default:
                    return 0;

                case MobileAccessTechnologyChoice.Gsm:
                    return 5;

                case MobileAccessTechnologyChoice.EGprs:
                    return 4;

                case MobileAccessTechnologyChoice.Wcdma:
                    return 2;

                case MobileAccessTechnologyChoice.HighSpeed:
                    return 3;

                case MobileAccessTechnologyChoice.All:
                    return 1;
            }
        }

        /// <summary>
        /// True only when the profile holds what ApplyRasProperties would write for these
        /// properties. APN and auth mode are compared strictly, while credentials, IP and DNS treat
        /// null and empty as equal. Both flags must be 1.
        /// </summary>
        public static bool ProfileMatches(ConnectionProfile profile, RasProperties properties)
        {
            return profile.ApnName == properties.AccessPointName
                   && profile.ApnIsStatic == 1
                   && profile.AuthMode == GetAuthMode(properties)
                   && AreEquivalent(profile.Username, properties.DialProperties.UserName)
                   && AreEquivalent(profile.Password, properties.DialProperties.Password)
                   && AreEquivalent(profile.IpAddress, properties.Networking.IpAddress)
                   && AreEquivalent(profile.PrimaryDns, properties.Networking.DnsIpAddress)
                   && profile.IsValid == 1;
        }

        /// <summary>
        /// Null and empty count as the same value: (null, "") and ("", null) give true, while
        /// (null, "x") gives false.
        /// </summary>
        private static bool AreEquivalent(string profileValue, string rasValue)
        {
            return profileValue == rasValue || (profileValue == null && rasValue == string.Empty) || (rasValue == null && profileValue == string.Empty);
        }

        /// <summary>
        /// Overwrites all eight fields compared by ProfileMatches and marks the profile static and
        /// valid, so ProfileMatches returns true afterwards for the same properties.
        /// </summary>
        public static void ApplyRasProperties(ConnectionProfile connectionProfile, RasProperties properties)
        {
            connectionProfile.ApnName = properties.AccessPointName;
            connectionProfile.ApnIsStatic = 1;
            connectionProfile.AuthMode = GetAuthMode(properties);
            connectionProfile.Username = properties.DialProperties.UserName;
            connectionProfile.Password = properties.DialProperties.Password;
            connectionProfile.IpAddress = properties.Networking.IpAddress;
            connectionProfile.PrimaryDns = properties.Networking.DnsIpAddress;
            connectionProfile.IsValid = 1;
        }

        /// <summary>
        /// PAP and CHAP together give 0, PAP alone gives 1, and CHAP alone or neither gives 2.
        /// </summary>
        private static int GetAuthMode(RasProperties properties)
        {
            if (properties.IsPap && properties.IsChap)
                return 0;
            
            return properties.IsPap ? 1 : 2;
        }

        internal static IList<SmsContainer> ToSmsContainers(IList<SmsMessage> messages)
        {
            var containers = new List<SmsContainer>(messages.Count);
            foreach (var message in messages)
            {
                DateTime date;
                // The result is ignored. On a parse failure TryParse sets date to
                // DateTime.MinValue, which then goes into the container.
                DateTime.TryParse(message.Date, out date);

                // State is a direct cast of Smstat. The offset is the current local offset, not
                // one read from the message.
                var container = new SmsContainer
                {
                    Index = message.Index, 
                    State = (SmsState)message.Smstat,
                    Pdu = BuildPdu(message), 
                    Sms = new Sms
                    {
                        Message = message.Content, 
                        User = new SmsNumber { Number = message.Phone }, 
                        Center = new SmsNumber { Number = message.Sca }, 
                        DateTimeOffSet = new DateTimeWithTimeZone { DateTime = date, Offset = new SerializableTimeSpan() { TimeSpan = DateTimeWithTimeZone.CurrentOffset } },
                    }
                };

                containers.Add(container);
            }

            return containers;
        }

        /// <summary>
        /// Concatenates center number, date, phone and content in that order with no separators.
        /// Null parts append nothing, so different messages can yield the same string.
        /// </summary>
        private static string BuildPdu(SmsMessage message)
        {
            var builder = new StringBuilder();
            builder.Append(message.Sca);
            builder.Append(message.Date);
            builder.Append(message.Phone);
            builder.Append(message.Content);
            return builder.ToString();
        }

        /// <summary>
        /// Same rule as IsEnabledFlag: only exactly 1 counts as set.
        /// </summary>
        public static bool IsFlagSet(int value)
        {
            return value == 1;
        }

        /// <summary>
        /// bars equal to -1 gives a fixed 5. Otherwise bars is ignored and the result is 20 + 20 ×
        /// rssi, e.g. rssi 3 gives 80.
        /// </summary>
        public static int CalculateScore(int rssi, int bars)
        {
            if (bars == -1)
                return 5;

            return 20 + rssi * 20;
        }

        /// <summary>
        /// Zero means no error and yields null, so callers must check for null. Any other code gets
        /// its message, a state from GetErrorState and the two settings flags.
        /// </summary>
        public static ConnectionErrorInfo BuildConnectionError(uint errorCode)
        {
            if (errorCode == 0)
                return null;

            var msg = GetErrorMessage(errorCode);

            var connectState = GetErrorState(errorCode);
            var canConnect = WebTrotterSettings.Default.CanConnectOnError;
            var canDisconnect = WebTrotterSettings.Default.CanDisconnectOnError;
            return new ConnectionErrorInfo(errorCode, msg, connectState, canConnect, canDisconnect);
        }

        /// <summary>
        /// The resource key is the decimal text of the code, e.g. 131078 becomes "131078", so
        /// resource entries must be named that way.
        /// </summary>
        private static string GetErrorMessage(uint errorCode)
        {
            var key = errorCode.ToString();
            return MessageResources2.GetResourceManager().GetString(key);
        }
    }
}
