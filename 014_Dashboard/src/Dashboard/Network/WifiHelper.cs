using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Core.Interfaces;
using IWifiConfiguration = DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IWifiConfiguration;
using DORLATO.Dashboard.Interop.WLanProfileEntities;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using NetworkType = DORLATO.DashBoard.Core.BusinessEntities.NetworkType;
using ProfileType = DORLATO.DashBoard.Core.BusinessEntities.ProfileType;
using WifiConnection = DORLATO.DashBoard.Core.BusinessEntities.WifiConnection;
using WifiInfo = DORLATO.DashBoard.Core.BusinessEntities.WifiInfo;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// The Wi-Fi of this machine through the WLAN API (wlanapi.dll, the WLAN AutoConfig service):
    /// the interfaces, their profiles (as WLAN profile XML, WifiProfileMapper), the networks in
    /// range and the current connections; scan, connect, disconnect, profiles written and
    /// deleted; the service's notifications raised as events. Created by the client's
    /// HelpersFactory for the Wi-Fi service.
    /// </summary>
    internal sealed class WifiHelper : IWifiHelper, IDisposable
    {
        private const uint ClientVersion = 2;
        private const string WlanServiceName = "Wlansvc";

        // WLAN_NOTIFICATION_ACM codes.
        private const uint AcmAutoconfEnabled = 1;
        private const uint AcmAutoconfDisabled = 2;
        private const uint AcmConnectionComplete = 10;
        private const uint AcmInterfaceArrival = 13;
        private const uint AcmInterfaceRemoval = 14;
        private const uint AcmDisconnected = 21;

        private readonly object _sync = new object();
        private readonly NativeWlanApi.WlanNotificationCallback _callback;
        private IntPtr _handle;

        public WifiHelper()
        {
            _callback = OnNotification;
        }

        public event EventHandler Notification;

        public event EventHandler WifiStateChanged;

        public event EventHandler ConnectionNotification;

        public event EventHandler DisconnectionNotification;

        public string ServiceName
        {
            get { return WlanServiceName; }
        }

        public IWifiConfiguration WifiConfiguration { get; set; }

        /// <summary>
        /// The service answers: a handle could be opened.
        /// </summary>
        public bool IsServiceReady
        {
            get { return GetHandle() != IntPtr.Zero; }
        }

        /// <summary>
        /// The BSS list of a network is read from Windows Vista on.
        /// </summary>
        public bool IsBssInfoSupported
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6; }
        }

        /// <summary>
        /// The WLAN API is on this machine, whether its service runs or not.
        /// </summary>
        public bool IsInstalled()
        {
            try
            {
                GetHandle();
                return true;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }
        }

        public bool IsAutoConnect(ProfileType profileType)
        {
            IWifiConfiguration configuration = WifiConfiguration;
            if (configuration == null)
            {
                return false;
            }

            switch (profileType)
            {
                case ProfileType.Corporate:
                    return configuration.IsCorporateAutoConnect;
                case ProfileType.Partner:
                    return configuration.IsPartnerAutoConnect;
                case ProfileType.WebTrotter:
                    return configuration.IsDongleAutoConnect;
                default:
                    return configuration.IsDefaultAutoConnect;
            }
        }

        public void ScanNetworks()
        {
            IntPtr handle = GetHandle();
            foreach (WlanInterfaceInfo info in GetInterfaces(handle))
            {
                NativeWlanApi.WlanScan(handle, info.InterfaceGuid, null, IntPtr.Zero, IntPtr.Zero);
            }
        }

        public WifiLists GetNewValues()
        {
            var lists = new WifiLists();
            IntPtr handle = GetHandle();
            if (handle == IntPtr.Zero)
            {
                return lists;
            }

            foreach (WlanInterfaceInfo info in GetInterfaces(handle))
            {
                lists.Profiles.AddRange(GetProfiles(handle, info));
                lists.Networks.AddRange(GetNetworks(handle, info));
                WifiConnection connection = GetConnection(handle, info);
                if (connection != null)
                {
                    lists.Connections.Add(connection);
                }
            }
            return lists;
        }

        public IEnumerable<WifiBssInfo> GetNetworkBssInfo()
        {
            var result = new List<WifiBssInfo>();
            IntPtr handle = GetHandle();
            foreach (WlanInterfaceInfo info in GetInterfaces(handle))
            {
                IntPtr buffer;
                if (NativeWlanApi.WlanGetNetworkBssList(handle, info.InterfaceGuid, IntPtr.Zero, WlanSsidFilter.Any, false, IntPtr.Zero, out buffer) == 0)
                {
                    int count = NativeListHelper.InvokeAndFree(buffer, pointer => Marshal.ReadInt32(pointer, 4));
                    for (int index = 0; index < count; index++)
                    {
                        result.Add(new WifiBssInfo());
                    }
                }
            }
            return result;
        }

        public bool Connect(WifiProfile wifiProfile)
        {
            var parameters = new WlanConnectionParameters
                                 {
                                     ConnectionMode = WlanConnectionMode.Profile,
                                     Profile = wifiProfile.ProfileName,
                                     Dot11BssType = wifiProfile.NetworkType == NetworkType.AdHoc ? WlanSsidFilter.Independent : WlanSsidFilter.Infrastructure
                                 };
            return NativeWlanApi.WlanConnect(GetHandle(), wifiProfile.InterfaceGuid, ref parameters, IntPtr.Zero) == 0;
        }

        public bool Disconnect(Guid interfaceGuid)
        {
            return NativeWlanApi.WlanDisconnect(GetHandle(), interfaceGuid, IntPtr.Zero) == 0;
        }

        /// <summary>
        /// Writes the profile (all users) with its key; a position moves it in the interface's
        /// preference order.
        /// </summary>
        public bool CreateProfile(WifiProfile wifiProfile, string profileKey, int? position)
        {
            bool isAutoConnect = wifiProfile.IsAutoConnect ?? IsAutoConnect(wifiProfile.ProfileType);
            string profileName;
            string xml = WifiProfileMapper.ToWlanProfileXml(wifiProfile, profileKey, isAutoConnect, out profileName);
            IntPtr handle = GetHandle();
            uint reasonCode;
            if (NativeWlanApi.WlanSetProfile(handle, wifiProfile.InterfaceGuid, WlanSetProfileFlags.AllUser, xml, null, true, IntPtr.Zero, out reasonCode) != 0)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, TraceSwitches.NativeApi, "Profile {0} refused, reason {1}", profileName, reasonCode);
                return false;
            }
            return !position.HasValue
                   || NativeWlanApi.WlanSetProfilePosition(handle, wifiProfile.InterfaceGuid, profileName, position.Value, IntPtr.Zero) == 0;
        }

        public bool DeleteProfile(WifiProfile wifiProfile)
        {
            return NativeWlanApi.WlanDeleteProfile(GetHandle(), wifiProfile.InterfaceGuid, wifiProfile.ProfileName, IntPtr.Zero) == 0;
        }

        public void Dispose()
        {
            lock (_sync)
            {
                if (_handle != IntPtr.Zero)
                {
                    NativeWlanApi.WlanCloseHandle(_handle, IntPtr.Zero);
                    _handle = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Opens the client handle once and registers for the service's notifications; zero when
        /// the service does not answer (it is tried again next time).
        /// </summary>
        private IntPtr GetHandle()
        {
            lock (_sync)
            {
                if (_handle == IntPtr.Zero)
                {
                    uint negotiatedVersion;
                    IntPtr handle = IntPtr.Zero;
                    if (NativeWlanApi.WlanOpenHandle(ClientVersion, IntPtr.Zero, out negotiatedVersion, ref handle) == 0)
                    {
                        WlanNotificationSource previous;
                        NativeWlanApi.WlanRegisterNotification(handle, WlanNotificationSource.ACM, true, _callback, IntPtr.Zero, IntPtr.Zero, out previous);
                        _handle = handle;
                    }
                }
                return _handle;
            }
        }

        private static IList<WlanInterfaceInfo> GetInterfaces(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                return new WlanInterfaceInfo[0];
            }

            var source = new NativeTableSource<IntPtr, WlanInterfaceInfo, WlanInterfaceInfo>(
                "WLAN interfaces", new[] { handle },
                (IntPtr client, out IntPtr buffer) => NativeWlanApi.WlanEnumInterfaces(client, IntPtr.Zero, out buffer),
                null, WlanListLayout.Instance);
            return NativeListHelper.CollectList(source);
        }

        private static IEnumerable<WifiProfile> GetProfiles(IntPtr handle, WlanInterfaceInfo info)
        {
            var source = new NativeTableSource<WlanInterfaceInfo, WlanProfileInfo, string>(
                "WLAN profiles", new[] { info },
                (WlanInterfaceInfo item, out IntPtr buffer) => NativeWlanApi.WlanGetProfileList(handle, item.InterfaceGuid, IntPtr.Zero, out buffer),
                (item, profile) => profile.ProfileName, WlanListLayout.Instance);

            var profiles = new List<WifiProfile>();
            foreach (string name in NativeListHelper.CollectList(source))
            {
                IntPtr xml;
                WlanProfileAccessFlags access;
                if (NativeWlanApi.WlanGetProfile(handle, info.InterfaceGuid, name, IntPtr.Zero, out xml, 0, out access) == 0)
                {
                    string content = NativeListHelper.InvokeAndFree(xml, Marshal.PtrToStringUni);
                    profiles.Add(WifiProfileMapper.ToWifiProfile(info, XmlSerializerHelper.Deserialize<WLANProfile>(content)));
                }
            }
            return profiles;
        }

        private static IEnumerable<WifiInfo> GetNetworks(IntPtr handle, WlanInterfaceInfo info)
        {
            var source = new NativeTableSource<WlanInterfaceInfo, WlanAvailableNetwork, WifiInfo>(
                "WLAN networks", new[] { info },
                (WlanInterfaceInfo item, out IntPtr buffer) => NativeWlanApi.WlanGetAvailableNetworkList(handle, item.InterfaceGuid, WlanAvailableNetworkListOptions.IncludeAllAdhocProfiles, IntPtr.Zero, out buffer),
                ToWifiInfo, WlanListLayout.Instance);
            return NativeListHelper.CollectList(source);
        }

        private static WifiInfo ToWifiInfo(WlanInterfaceInfo info, WlanAvailableNetwork network)
        {
            var wifiInfo = new WifiInfo
                               {
                                   ProfileName = network.ProfileName,
                                   Ssid = network.Ssid.ToText(),
                                   InterfaceGuid = info.InterfaceGuid,
                                   NetworkType = network.BssType == 2 ? NetworkType.AdHoc : NetworkType.Infrastructure,
                                   IsSecurityEnabled = network.SecurityEnabled,
                                   AuthAlgorithm = ToAuthAlgorithm(network.DefaultAuthAlgorithm),
                                   CipherAlgorithm = ToCipherAlgorithm(network.DefaultCipherAlgorithm)
                               };
            wifiInfo.SignalQuality.Current = network.SignalQuality;
            return wifiInfo;
        }

        private static WifiConnection GetConnection(IntPtr handle, WlanInterfaceInfo info)
        {
            if (info.State != WlanInterfaceState.Connected)
            {
                return null;
            }

            uint size;
            IntPtr buffer;
            if (NativeWlanApi.WlanQueryInterface(handle, info.InterfaceGuid, WlanInterfaceOpcode.CurrentConnection, IntPtr.Zero, out size, out buffer, IntPtr.Zero) != 0)
            {
                return null;
            }

            return NativeListHelper.InvokeAndFree(buffer, pointer =>
                {
                    var attributes = (WlanConnectionAttributes)Marshal.PtrToStructure(pointer, typeof(WlanConnectionAttributes));
                    var connection = new WifiConnection
                                         {
                                             ProfileName = attributes.ProfileName,
                                             Ssid = attributes.Association.Ssid.ToText(),
                                             InterfaceGuid = info.InterfaceGuid,
                                             InterfaceName = info.InterfaceDescription,
                                             NetworkType = attributes.Association.BssType == 2 ? NetworkType.AdHoc : NetworkType.Infrastructure,
                                             Bssid = attributes.Association.Bssid,
                                             ReceptionRate = (int)attributes.Association.RxRate,
                                             TransmissionRate = (int)attributes.Association.TxRate,
                                             IsSecurityEnabled = attributes.Security.SecurityEnabled,
                                             AuthAlgorithm = ToAuthAlgorithm(attributes.Security.AuthAlgorithm),
                                             CipherAlgorithm = ToCipherAlgorithm(attributes.Security.CipherAlgorithm),
                                             ConnectionState = ConnectionState.Connected
                                         };
                    connection.SignalQuality.Current = attributes.Association.SignalQuality;
                    return connection;
                });
        }

        /// <summary>
        /// DOT11_AUTH_ALGORITHM: open, shared key, WPA, WPA-PSK, WPA-none, RSNA (WPA2), RSNA-PSK.
        /// </summary>
        private static WifiAuthenticationAlgorithm ToAuthAlgorithm(int algorithm)
        {
            switch (algorithm)
            {
                case 2: return WifiAuthenticationAlgorithm.Shared;
                case 3: return WifiAuthenticationAlgorithm.WPA;
                case 4: return WifiAuthenticationAlgorithm.WPA_PSK;
                case 6: return WifiAuthenticationAlgorithm.WPA2;
                case 7: return WifiAuthenticationAlgorithm.WPA2_PSK;
                default: return WifiAuthenticationAlgorithm.Open;
            }
        }

        /// <summary>
        /// DOT11_CIPHER_ALGORITHM: none, WEP-40, TKIP, CCMP (AES), WEP-104, WEP.
        /// </summary>
        private static WifiCipherAlgorithm ToCipherAlgorithm(int algorithm)
        {
            switch (algorithm)
            {
                case 0x01: return WifiCipherAlgorithm.WEP40;
                case 0x02: return WifiCipherAlgorithm.TKIP;
                case 0x04: return WifiCipherAlgorithm.AES;
                case 0x05: return WifiCipherAlgorithm.WEP104;
                case 0x100: return WifiCipherAlgorithm.WEP;
                default: return WifiCipherAlgorithm.None;
            }
        }

        private void OnNotification(ref WlanNotificationData data, IntPtr context)
        {
            Raise(Notification);
            if (data.NotificationSource != WlanNotificationSource.ACM)
            {
                return;
            }

            switch (data.NotificationCode)
            {
                case AcmConnectionComplete:
                    Raise(ConnectionNotification);
                    break;
                case AcmDisconnected:
                    Raise(DisconnectionNotification);
                    break;
                case AcmAutoconfEnabled:
                case AcmAutoconfDisabled:
                case AcmInterfaceArrival:
                case AcmInterfaceRemoval:
                    Raise(WifiStateChanged);
                    break;
            }
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The WLAN lists: the item count, then the current index, then the items.
        /// </summary>
        private sealed class WlanListLayout : IStructLayout
        {
            public static readonly WlanListLayout Instance = new WlanListLayout();

            public int GetCountOffset()
            {
                return 0;
            }

            public int GetFirstItemOffset()
            {
                return 8;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WlanProfileInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string ProfileName;

            public uint Flags;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct Dot11Ssid
        {
            public uint Length;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] Bytes;

            public string ToText()
            {
                return Bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(Bytes, 0, (int)Math.Min(Length, (uint)Bytes.Length));
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WlanAvailableNetwork
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string ProfileName;

            public Dot11Ssid Ssid;
            public int BssType;
            public uint NumberOfBssids;
            [MarshalAs(UnmanagedType.Bool)]
            public bool NetworkConnectable;
            public uint NotConnectableReason;
            public uint NumberOfPhyTypes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public int[] PhyTypes;
            [MarshalAs(UnmanagedType.Bool)]
            public bool MorePhyTypes;
            public uint SignalQuality;
            [MarshalAs(UnmanagedType.Bool)]
            public bool SecurityEnabled;
            public int DefaultAuthAlgorithm;
            public int DefaultCipherAlgorithm;
            public uint Flags;
            public uint Reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WlanAssociationAttributes
        {
            public Dot11Ssid Ssid;
            public int BssType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] Bssid;
            public int PhyType;
            public uint PhyIndex;
            public uint SignalQuality;
            public uint RxRate;
            public uint TxRate;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WlanSecurityAttributes
        {
            [MarshalAs(UnmanagedType.Bool)]
            public bool SecurityEnabled;
            [MarshalAs(UnmanagedType.Bool)]
            public bool OneXEnabled;
            public int AuthAlgorithm;
            public int CipherAlgorithm;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WlanConnectionAttributes
        {
            public WlanInterfaceState State;
            public WlanConnectionMode ConnectionMode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string ProfileName;
            public WlanAssociationAttributes Association;
            public WlanSecurityAttributes Security;
        }
    }
}
