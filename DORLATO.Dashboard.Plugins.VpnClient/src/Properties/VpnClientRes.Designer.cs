namespace DORLATO.Dashboard.Plugins.VpnClient.Properties
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class VpnClientRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal VpnClientRes()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Plugins.VpnClient.Resources.VpnClientRes", typeof(VpnClientRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string AuthenticationTitle
        {
            get
            {
                return ResourceManager.GetString("AuthenticationTitle", resourceCulture);
            }
        }

        public static string AutoConnectHeader
        {
            get
            {
                return ResourceManager.GetString("AutoConnectHeader", resourceCulture);
            }
        }

        public static string AutoConnectTests
        {
            get
            {
                return ResourceManager.GetString("AutoConnectTests", resourceCulture);
            }
        }

        public static string AutomaticConnectionChoice
        {
            get
            {
                return ResourceManager.GetString("AutomaticConnectionChoice", resourceCulture);
            }
        }

        public static string Certificate
        {
            get
            {
                return ResourceManager.GetString("Certificate", resourceCulture);
            }
        }

        public static string CheckConnectivityContent
        {
            get
            {
                return ResourceManager.GetString("CheckConnectivityContent", resourceCulture);
            }
        }

        public static string CheckConnectivityIsPublic
        {
            get
            {
                return ResourceManager.GetString("CheckConnectivityIsPublic", resourceCulture);
            }
        }

        public static string CheckConnectivityUrl
        {
            get
            {
                return ResourceManager.GetString("CheckConnectivityUrl", resourceCulture);
            }
        }

        public static string CheckConnectivityUsingVpnGateway
        {
            get
            {
                return ResourceManager.GetString("CheckConnectivityUsingVpnGateway", resourceCulture);
            }
        }

        public static string CheckIPRegex
        {
            get
            {
                return ResourceManager.GetString("CheckIPRegex", resourceCulture);
            }
        }

        public static string CheckIPRegexToolTip
        {
            get
            {
                return ResourceManager.GetString("CheckIPRegexToolTip", resourceCulture);
            }
        }

        public static string ConnectIfFailed
        {
            get
            {
                return ResourceManager.GetString("ConnectIfFailed", resourceCulture);
            }
        }

        public static string ConnectIfFailedToolTip
        {
            get
            {
                return ResourceManager.GetString("ConnectIfFailedToolTip", resourceCulture);
            }
        }

        public static string ConnectIfSucceeded
        {
            get
            {
                return ResourceManager.GetString("ConnectIfSucceeded", resourceCulture);
            }
        }

        public static string ConnectIfSucceededToolTip
        {
            get
            {
                return ResourceManager.GetString("ConnectIfSucceededToolTip", resourceCulture);
            }
        }

        public static string ConnectionFailed
        {
            get
            {
                return ResourceManager.GetString("ConnectionFailed", resourceCulture);
            }
        }

        public static string ConnectionUrl
        {
            get
            {
                return ResourceManager.GetString("ConnectionUrl", resourceCulture);
            }
        }

        public static string DeleteProfileConfirmation
        {
            get
            {
                return ResourceManager.GetString("DeleteProfileConfirmation", resourceCulture);
            }
        }

        public static string DisconnectionFailed
        {
            get
            {
                return ResourceManager.GetString("DisconnectionFailed", resourceCulture);
            }
        }

        public static string DuplicatedProfileName
        {
            get
            {
                return ResourceManager.GetString("DuplicatedProfileName", resourceCulture);
            }
        }

        public static string FriendlyName
        {
            get
            {
                return ResourceManager.GetString("FriendlyName", resourceCulture);
            }
        }

        public static string InterfaceListenerName
        {
            get
            {
                return ResourceManager.GetString("InterfaceListenerName", resourceCulture);
            }
        }

        public static string MainVpnClient
        {
            get
            {
                return ResourceManager.GetString("MainVpnClient", resourceCulture);
            }
        }

        public static string MainVpnProfile
        {
            get
            {
                return ResourceManager.GetString("MainVpnProfile", resourceCulture);
            }
        }

        public static string ManageVpnProfile
        {
            get
            {
                return ResourceManager.GetString("ManageVpnProfile", resourceCulture);
            }
        }

        public static string NoProfileFound
        {
            get
            {
                return ResourceManager.GetString("NoProfileFound", resourceCulture);
            }
        }

        public static string Options
        {
            get
            {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }

        public static string Password
        {
            get
            {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }

        public static string ProfilesCount
        {
            get
            {
                return ResourceManager.GetString("ProfilesCount", resourceCulture);
            }
        }

        public static string Realm
        {
            get
            {
                return ResourceManager.GetString("Realm", resourceCulture);
            }
        }

        public static string SamePassword
        {
            get
            {
                return ResourceManager.GetString("SamePassword", resourceCulture);
            }
        }

        public static string SelectMainVpnProfile
        {
            get
            {
                return ResourceManager.GetString("SelectMainVpnProfile", resourceCulture);
            }
        }

        public static string TunnelChoice
        {
            get
            {
                return ResourceManager.GetString("TunnelChoice", resourceCulture);
            }
        }

        public static string UnselectMainVpnProfile
        {
            get
            {
                return ResourceManager.GetString("UnselectMainVpnProfile", resourceCulture);
            }
        }

        public static string UserName
        {
            get
            {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }

        public static string VpnClient
        {
            get
            {
                return ResourceManager.GetString("VpnClient", resourceCulture);
            }
        }

        public static string VpnProfiles
        {
            get
            {
                return ResourceManager.GetString("VpnProfiles", resourceCulture);
            }
        }

        public static string VpnTabTitle
        {
            get
            {
                return ResourceManager.GetString("VpnTabTitle", resourceCulture);
            }
        }

        public static string WaitForExit
        {
            get
            {
                return ResourceManager.GetString("WaitForExit", resourceCulture);
            }
        }
    }
}
