using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using Core;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources
{
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class ErrorMessages
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal ErrorMessages()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(ErrorMessages.resourceMan, null))
                {
                    ResourceManager resourceManager = new ResourceManager(StringLookup.DecodeString(1767623435),
                        typeof(ErrorMessages).Assembly);
                    ErrorMessages.resourceMan = resourceManager;
                }
                return ErrorMessages.resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return ErrorMessages.resourceCulture;
            }
            set
            {
                ErrorMessages.resourceCulture = value;
            }
        }

        public static string Connect
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623656), ErrorMessages.resourceCulture);
            }
        }

        public static string Disconnect
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623678), ErrorMessages.resourceCulture);
            }
        }

        public static string ExecutingCommandFailed
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623567), ErrorMessages.resourceCulture);
            }
        }

        public static string ExecutingCommandFailedWithReason
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623596), ErrorMessages.resourceCulture);
            }
        }

        public static string GenericErrorMessageFormat
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623755), ErrorMessages.resourceCulture);
            }
        }

        public static string GetConnectionProfiles
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623787), ErrorMessages.resourceCulture);
            }
        }

        public static string GetConnectionSettings
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623695), ErrorMessages.resourceCulture);
            }
        }

        public static string GetCurrentPlmn
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623699), ErrorMessages.resourceCulture);
            }
        }

        public static string GetDeviceInformation
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623736), ErrorMessages.resourceCulture);
            }
        }

        public static string GetLoginStatus
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623875), ErrorMessages.resourceCulture);
            }
        }

        public static string GetMobileDataSwitch
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623912), ErrorMessages.resourceCulture);
            }
        }

        public static string GetMonitoringStatus
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623922), ErrorMessages.resourceCulture);
            }
        }

        public static string GetNetworkTechnologyPreference
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623828), ErrorMessages.resourceCulture);
            }
        }

        public static string GetPlmnList
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623857), ErrorMessages.resourceCulture);
            }
        }

        public static string GetRegistrationState
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624003), ErrorMessages.resourceCulture);
            }
        }

        public static string GetSessionToken
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624038), ErrorMessages.resourceCulture);
            }
        }

        public static string GetSmsConfiguration
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623948), ErrorMessages.resourceCulture);
            }
        }

        public static string GetSmsMessagesList
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623958), ErrorMessages.resourceCulture);
            }
        }

        public static string GetTrafficStats
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767623999), ErrorMessages.resourceCulture);
            }
        }

        public static string GetVerificationtToken
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624133), ErrorMessages.resourceCulture);
            }
        }

        public static string GetWifiInfo
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624169), ErrorMessages.resourceCulture);
            }
        }

        public static string LogIn
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624187), ErrorMessages.resourceCulture);
            }
        }

        public static string LogOut
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624079), ErrorMessages.resourceCulture);
            }
        }

        public static string NullGatewayAdapter
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624092), ErrorMessages.resourceCulture);
            }
        }

        public static string NullReferenceAdapter
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624101), ErrorMessages.resourceCulture);
            }
        }

        public static string PinStateFailed
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624264), ErrorMessages.resourceCulture);
            }
        }

        public static string RegisteringNetwork
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624277), ErrorMessages.resourceCulture);
            }
        }

        public static string SetConnectionProfile
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624318), ErrorMessages.resourceCulture);
            }
        }

        public static string SetConnectionSettings
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624193), ErrorMessages.resourceCulture);
            }
        }

        public static string SetMobileDataSwitch
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624229), ErrorMessages.resourceCulture);
            }
        }

        public static string SetNetworkTechnologyPreference
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624399), ErrorMessages.resourceCulture);
            }
        }

        public static string SetWifiInfo
        {
            get
            {
                return ErrorMessages.ResourceManager.GetString(StringLookup.DecodeString(1767624420), ErrorMessages.resourceCulture);
            }
        }
    }
}
