/*
 * Wraps the native WLAN client for the dashboard around one shared client handle, which GetHandle
 * opens lazily under syncRoot and which most other members read. When the handle cannot be opened,
 * the methods that call GetHandle first return false or empty results without calling the service.
 * GetNewValues goes through the interfaces from GetInterfaces and builds NativeTableSource readers
 * for saved profiles, networks in range and current connections, converting the native records
 * with ReadProfile, ToWifiInfo and ToWifiConnection. Connect, Disconnect, CreateProfile and
 * DeleteProfile pass the interface from GetInterfaceGuid to the native calls and trace failing
 * result codes through Succeeded. OnNotification sorts the codes the service sends into the four
 * events.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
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
    /// The Wi-Fi helper over the WLAN API (wlanapi.dll): the saved profiles, the networks in
    /// range and the current connections of every wireless interface; scan, connect, disconnect,
    /// and profiles written from the dashboard's profiles by WifiProfileMapper. The WLAN
    /// notifications are raised as the helper's events, on the thread the WLAN service calls
    /// them on. The client handle is opened at the first call; it fails while the WLAN service
    /// (Wlansvc) is not running.
    /// </summary>
    internal sealed class WifiHelper : IWifiHelper
    {
        /// <summary>
        /// Requested API version for WlanOpenHandle; the version the service negotiates is received
        /// but not used afterwards.
        /// </summary>
        private const uint ClientVersion = 2;
        /// <summary>
        /// ACM notification codes compared with data.NotificationCode in OnNotification; ACM codes
        /// not named here raise no event.
        /// </summary>
        private const uint AcmScanComplete = 7;
        private const uint AcmScanFail = 8;
        private const uint AcmConnectionComplete = 10;
        private const uint AcmConnectionAttemptFail = 11;
        private const uint AcmDisconnected = 21;
        private const uint AcmInterfaceArrival = 13;
        private const uint AcmInterfaceRemoval = 14;

        /// <summary>
        /// Only GetHandle takes this lock, so the handle is opened and notifications are registered
        /// at most once even when several threads call in together.
        /// </summary>
        private readonly object syncRoot = new object();
        // Kept in a field: the WLAN service calls it for as long as the handle is open.
        private readonly NativeWlanApi.WlanNotificationCallback notificationCallback;
        private IntPtr clientHandle;

        public WifiHelper()
        {
            // Created once, so the same delegate instance that GetHandle registers is the one the
            // field keeps reachable.
            this.notificationCallback = new NativeWlanApi.WlanNotificationCallback(this.OnNotification);
        }

        /// <summary>
        /// Raised for every notification from a source other than ACM, and for the ACM
        /// scan-complete and scan-fail codes.
        /// </summary>
        public event EventHandler Notification;

        /// <summary>
        /// Raised when a wireless interface arrives or is removed.
        /// </summary>
        public event EventHandler WifiStateChanged;

        /// <summary>
        /// Raised only for the ACM connection-complete code.
        /// </summary>
        public event EventHandler ConnectionNotification;

        /// <summary>
        /// Raised both for a disconnection and for a failed connection attempt.
        /// </summary>
        public event EventHandler DisconnectionNotification;

        public string ServiceName
        {
            get { return "Wlansvc"; }
        }

        public IWifiConfiguration WifiConfiguration { get; set; }

        /// <summary>
        /// Reading this property opens the handle and registers for notifications on first use, so
        /// it has side effects.
        /// </summary>
        public bool IsServiceReady
        {
            get { return this.GetHandle() != IntPtr.Zero; }
        }

        /// <summary>
        /// Always false; GetNetworkBssInfo accordingly returns an empty array.
        /// </summary>
        public bool IsBssInfoSupported
        {
            get { return false; }
        }

        /// <summary>
        /// False when the WLAN API is not on this system.
        /// </summary>
        public bool IsInstalled()
        {
            // GetHandle is called only to see whether the native library loads; a zero handle, for
            // example while the service is stopped, still counts as installed.
            try
            {
                this.GetHandle();
                return true;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the client handle once and registers for the WLAN notifications; zero while the
        /// service refuses it.
        /// </summary>
        private IntPtr GetHandle()
        {
            lock (this.syncRoot)
            {
                // A failed open leaves clientHandle at zero, so the next call tries to open it
                // again instead of caching the failure.
                if (this.clientHandle == IntPtr.Zero)
                {
                    uint negotiatedVersion;
                    IntPtr handle = IntPtr.Zero;
                    int result = NativeWlanApi.WlanOpenHandle(ClientVersion, IntPtr.Zero, out negotiatedVersion, ref handle);
                    // A nonzero result is a Win32 error code; it is traced and zero is returned
                    // without storing anything.
                    if (result != 0)
                    {
                        TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, TraceSwitches.NativeApi, "WlanOpenHandle failed with code {0}.", new object[] { result });
                        return IntPtr.Zero;
                    }
                    WlanNotificationSource previous;
                    // The true argument asks the service to ignore duplicate notifications; every
                    // notification source is registered for.
                    NativeWlanApi.WlanRegisterNotification(handle, WlanNotificationSource.All, true, this.notificationCallback, IntPtr.Zero, IntPtr.Zero, out previous);
                    // The handle is stored only after registration, so callers that see a nonzero
                    // handle also have the callback registered.
                    this.clientHandle = handle;
                }
                return this.clientHandle;
            }
        }

        /// <summary>
        /// Example: an ACM code of 10 raises ConnectionNotification, 11 or 21 raises
        /// DisconnectionNotification, 13 or 14 raises WifiStateChanged, 7 or 8 raises Notification,
        /// and any other ACM code is dropped; a non-ACM source raises Notification whatever its
        /// code.
        /// </summary>
        private void OnNotification(ref WlanNotificationData data, IntPtr context)
        {
            // The delegate is copied to a local before the null check, so an unsubscribe on
            // another thread cannot empty it between the check and the call.
            EventHandler handler;
            if (data.NotificationSource != WlanNotificationSource.ACM)
            {
                handler = this.Notification;
            }
            else if (data.NotificationCode == AcmConnectionComplete)
            {
                handler = this.ConnectionNotification;
            }
            else if (data.NotificationCode == AcmDisconnected || data.NotificationCode == AcmConnectionAttemptFail)
            {
                handler = this.DisconnectionNotification;
            }
            else if (data.NotificationCode == AcmInterfaceArrival || data.NotificationCode == AcmInterfaceRemoval)
            {
                handler = this.WifiStateChanged;
            }
            else
            {
                handler = data.NotificationCode == AcmScanComplete || data.NotificationCode == AcmScanFail ? this.Notification : null;
            }
            if (handler == null)
            {
                return;
            }
            // An exception must not reach the WLAN service's thread.
            try
            {
                handler(this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Error, TraceSwitches.NativeApi, exception);
            }
        }

        /// <summary>
        /// Tells NativeTableSource where the item count and the first item sit in the list buffers
        /// the WLAN API returns.
        /// </summary>
        private sealed class ListLayout : IStructLayout
        {
            public static readonly ListLayout Instance = new ListLayout();

            // The WLAN lists start with dwNumberOfItems and dwIndex; the items follow.
            public int GetCountOffset()
            {
                return 0;
            }

            public int GetFirstItemOffset()
            {
                // Two 4-byte DWORDs precede the items, so the first item starts at byte 8.
                return 8;
            }
        }

        private IList<WlanInterfaceInfo> GetInterfaces()
        {
            IntPtr handle = this.GetHandle();
            if (handle == IntPtr.Zero)
            {
                // An empty list makes ScanNetworks do nothing and GetNewValues return empty lists.
                return new List<WlanInterfaceInfo>();
            }
            // The query runs once per source; the only source here is the client handle, and it
            // fills the native buffer with the interface list.
            NativeTableQuery<IntPtr> query = delegate(IntPtr source, out IntPtr buffer) { return NativeWlanApi.WlanEnumInterfaces(source, IntPtr.Zero, out buffer); };
            // Item and result types are both WlanInterfaceInfo and no converter is passed.
            var table = new NativeTableSource<IntPtr, WlanInterfaceInfo, WlanInterfaceInfo>("interfaces", new[] { handle }, query, null, ListLayout.Instance);
            return NativeListHelper.CollectList(table);
        }

        public void ScanNetworks()
        {
            foreach (WlanInterfaceInfo wlanInterface in this.GetInterfaces())
            {
                // Results are not awaited: WlanScan only starts a scan, and its outcome arrives
                // later as the ACM scan-complete or scan-fail code, which raises Notification.
                NativeWlanApi.WlanScan(this.clientHandle, wlanInterface.InterfaceGuid, null, IntPtr.Zero, IntPtr.Zero);
            }
        }

        public WifiLists GetNewValues()
        {
            WifiLists lists = new WifiLists();
            IList<WlanInterfaceInfo> interfaces = this.GetInterfaces();
            if (interfaces.Count == 0)
            {
                return lists;
            }
            // Copied to a local so the three query delegates capture one handle value.
            IntPtr handle = this.clientHandle;

            NativeTableQuery<WlanInterfaceInfo> profilesQuery = delegate(WlanInterfaceInfo source, out IntPtr buffer) { return NativeWlanApi.WlanGetProfileList(handle, source.InterfaceGuid, IntPtr.Zero, out buffer); };
            var profiles = new NativeTableSource<WlanInterfaceInfo, WlanProfileInfo, WifiProfile>("profiles", interfaces, profilesQuery, this.ReadProfile, ListLayout.Instance);
            // ReadProfile returns null for a profile it cannot read, so these are skipped here.
            foreach (WifiProfile profile in NativeListHelper.CollectList(profiles))
            {
                if (profile != null)
                {
                    lists.Profiles.Add(profile);
                }
            }

            NativeTableQuery<WlanInterfaceInfo> networksQuery = delegate(WlanInterfaceInfo source, out IntPtr buffer) { return NativeWlanApi.WlanGetAvailableNetworkList(handle, source.InterfaceGuid, WlanAvailableNetworkListOptions.None, IntPtr.Zero, out buffer); };
            var networks = new NativeTableSource<WlanInterfaceInfo, WlanAvailableNetwork, WifiInfo>("networks", interfaces, networksQuery, WifiHelper.ToWifiInfo, ListLayout.Instance);
            lists.Networks.AddRange(NativeListHelper.CollectList(networks));

            NativeTableQuery<WlanInterfaceInfo> connectionQuery = delegate(WlanInterfaceInfo source, out IntPtr buffer)
            {
                uint size;
                return NativeWlanApi.WlanQueryInterface(handle, source.InterfaceGuid, WlanInterfaceOpcode.CurrentConnection, IntPtr.Zero, out size, out buffer, IntPtr.Zero);
            };
            // No list layout is passed because the current-connection query returns a single
            // attributes record per interface, which CollectItemsSingle reads as one item.
            var connections = new NativeTableSource<WlanInterfaceInfo, WlanConnectionAttributes, WifiConnection>("connections", interfaces, connectionQuery, WifiHelper.ToWifiConnection, null);
            // Only interfaces in the connected state are queried for a current connection.
            connections.SetSourceFilter(wlanInterface => wlanInterface.State == WlanInterfaceState.Connected);
            lists.Connections.AddRange(NativeListHelper.CollectItemsSingle(connections));
            return lists;
        }

        /// <summary>
        /// A profile whose XML cannot be read is traced and left out (null).
        /// </summary>
        private WifiProfile ReadProfile(WlanInterfaceInfo wlanInterface, WlanProfileInfo info)
        {
            // A null XML, meaning WlanGetProfile failed, gives a null profile without reaching the
            // deserializer.
            string xml = this.GetProfileXml(wlanInterface.InterfaceGuid, info.ProfileName);
            try
            {
                return xml == null ? null : WifiProfileMapper.ToWifiProfile(wlanInterface, XmlSerializerHelper.Deserialize<WLANProfile>(xml));
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Warning, TraceSwitches.NativeApi, exception);
                return null;
            }
        }

        private string GetProfileXml(Guid interfaceGuid, string profileName)
        {
            IntPtr xml;
            // Passed by reference as the input flags; zero requests no extra flags.
            uint flags = 0;
            WlanProfileAccessFlags access;
            if (NativeWlanApi.WlanGetProfile(this.clientHandle, interfaceGuid, profileName, IntPtr.Zero, out xml, ref flags, out access) != 0)
            {
                return null;
            }
            // The native XML pointer is turned into a managed string with Marshal.PtrToStringUni
            // through NativeListHelper.InvokeAndFree.
            return NativeListHelper.InvokeAndFree<string>(xml, new Function<IntPtr, string>(Marshal.PtrToStringUni));
        }

        private static string ToSsid(Dot11Ssid ssid)
        {
            // The length is clamped to 32, the size of the DOT11_SSID byte array; for example a
            // Length of 40 still decodes only 32 bytes as UTF-8.
            return Encoding.UTF8.GetString(ssid.Ssid, 0, (int)Math.Min(ssid.Length, 32));
        }

        /// <summary>
        /// DOT11_AUTH_ALGORITHM: open 1, shared key 2, WPA 3, WPA-PSK 4, RSNA (WPA2) 6, RSNA-PSK 7.
        /// </summary>
        private static WifiAuthenticationAlgorithm ToAuthAlgorithm(int algorithm)
        {
            // Open (1) and any value not listed, for example 5, fall through to Open.
            switch (algorithm)
            {
                case 2: return WifiAuthenticationAlgorithm.SharedKey;
                case 3: return WifiAuthenticationAlgorithm.WpaEnterprise;
                case 4: return WifiAuthenticationAlgorithm.WpaPersonal;
                case 6: return WifiAuthenticationAlgorithm.Wpa2Enterprise;
                case 7: return WifiAuthenticationAlgorithm.Wpa2Personal;
                default: return WifiAuthenticationAlgorithm.Open;
            }
        }

        /// <summary>
        /// DOT11_CIPHER_ALGORITHM: none 0, WEP40 1, TKIP 2, CCMP (AES) 4, WEP104 5, WEP 0x101.
        /// </summary>
        private static WifiCipherAlgorithm ToCipherAlgorithm(int algorithm)
        {
            // None (0) and any value not listed fall through to None.
            switch (algorithm)
            {
                case 1: return WifiCipherAlgorithm.WEP40;
                case 2: return WifiCipherAlgorithm.TKIP;
                case 4: return WifiCipherAlgorithm.AES;
                case 5: return WifiCipherAlgorithm.WEP104;
                case 0x101: return WifiCipherAlgorithm.WEP;
                default: return WifiCipherAlgorithm.None;
            }
        }

        private static WifiInfo ToWifiInfo(WlanInterfaceInfo wlanInterface, WlanAvailableNetwork network)
        {
            // An Independent BSS type becomes AdHoc; every other type becomes Infrastructure.
            WifiInfo info = new WifiInfo
            {
                Ssid = WifiHelper.ToSsid(network.Ssid),
                ProfileName = network.ProfileName,
                InterfaceGuid = wlanInterface.InterfaceGuid,
                NetworkType = network.BssType == WlanSsidFilter.Independent ? NetworkType.AdHoc : NetworkType.Infrastructure,
                IsSecurityEnabled = network.SecurityEnabled,
                AuthAlgorithm = WifiHelper.ToAuthAlgorithm(network.AuthAlgorithm),
                CipherAlgorithm = WifiHelper.ToCipherAlgorithm(network.CipherAlgorithm)
            };
            // Signal quality is written into the Current value of the info's SignalQuality object.
            info.SignalQuality.Current = network.SignalQuality;
            return info;
        }

        private static WifiConnection ToWifiConnection(WlanInterfaceInfo wlanInterface, WlanConnectionAttributes attributes)
        {
            // ConnectionState is always Connected because GetNewValues queries only interfaces in
            // the connected state.
            WifiConnection connection = new WifiConnection
            {
                Ssid = WifiHelper.ToSsid(attributes.Ssid),
                ProfileName = attributes.ProfileName,
                InterfaceGuid = wlanInterface.InterfaceGuid,
                InterfaceName = wlanInterface.InterfaceDescription,
                NetworkType = attributes.BssType == WlanSsidFilter.Independent ? NetworkType.AdHoc : NetworkType.Infrastructure,
                IsSecurityEnabled = attributes.SecurityEnabled,
                AuthAlgorithm = WifiHelper.ToAuthAlgorithm(attributes.AuthAlgorithm),
                CipherAlgorithm = WifiHelper.ToCipherAlgorithm(attributes.CipherAlgorithm),
                Bssid = attributes.Bssid,
                ReceptionRate = (int)attributes.RxRate,
                TransmissionRate = (int)attributes.TxRate,
                ConnectionState = ConnectionState.Connected
            };
            connection.SignalQuality.Current = attributes.SignalQuality;
            return connection;
        }

        public IEnumerable<WifiBssInfo> GetNetworkBssInfo()
        {
            return new WifiBssInfo[0];
        }

        /// <summary>
        /// Connects the profile's interface with the saved profile of that name (the SSID when
        /// the profile has none).
        /// </summary>
        public bool Connect(WifiProfile wifiProfile)
        {
            // Returns false without calling the service when the handle cannot be opened.
            if (this.GetHandle() == IntPtr.Zero)
            {
                return false;
            }
            // Example: a profile with an empty ProfileName and Ssid "Office" connects using the
            // saved profile named "Office".
            WlanConnectionParameters parameters = new WlanConnectionParameters
            {
                ConnectionMode = WlanConnectionMode.Profile,
                Profile = string.IsNullOrEmpty(wifiProfile.ProfileName) ? wifiProfile.Ssid : wifiProfile.ProfileName,
                Dot11BssType = wifiProfile.NetworkType == NetworkType.AdHoc ? WlanSsidFilter.Independent : WlanSsidFilter.Infrastructure
            };
            // GetInterfaceGuid gives Guid.Empty when the profile names no interface and none
            // exists; that value is passed on to WlanConnect.
            return WifiHelper.Succeeded("WlanConnect", NativeWlanApi.WlanConnect(this.clientHandle, this.GetInterfaceGuid(wifiProfile), ref parameters, IntPtr.Zero));
        }

        public bool Disconnect(Guid interfaceGuid)
        {
            // GetHandle runs first so the handle is open before clientHandle is read; a zero
            // handle short-circuits to false.
            return this.GetHandle() != IntPtr.Zero && WifiHelper.Succeeded("WlanDisconnect", NativeWlanApi.WlanDisconnect(this.clientHandle, interfaceGuid, IntPtr.Zero));
        }

        /// <summary>
        /// Whether the operator's Wi-Fi configuration connects this type of profile on its own;
        /// without a configuration, no profile does.
        /// </summary>
        public bool IsAutoConnect(ProfileType profileType)
        {
            IWifiConfiguration configuration = this.WifiConfiguration;
            if (configuration == null)
            {
                return false;
            }
            // WebTrotter and NDIS profiles share the dongle setting; any other type uses the
            // default setting.
            switch (profileType)
            {
                case ProfileType.Corporate:
                    return configuration.IsCorporateAutoConnect;
                case ProfileType.Partner:
                    return configuration.IsPartnerAutoConnect;
                case ProfileType.WebTrotter:
                case ProfileType.NDIS:
                    return configuration.IsDongleAutoConnect;
                default:
                    return configuration.IsDefaultAutoConnect;
            }
        }

        /// <summary>
        /// Writes (or replaces) the profile with its key; position, when given, sets its place in
        /// the preference order.
        /// </summary>
        public bool CreateProfile(WifiProfile wifiProfile, string profileKey, int? position)
        {
            if (this.GetHandle() == IntPtr.Zero)
            {
                return false;
            }
            string profileName;
            // The mapper returns the profile name it wrote into the XML; that name is what
            // WlanSetProfilePosition needs.
            string xml = WifiProfileMapper.ToWlanProfileXml(wifiProfile, profileKey, this.IsAutoConnect(wifiProfile.ProfileType), out profileName);
            Guid interfaceGuid = this.GetInterfaceGuid(wifiProfile);
            uint reasonCode;
            // The true argument overwrites an existing profile of the same name, and the AllUser
            // flag makes the profile apply to all users.
            int result = NativeWlanApi.WlanSetProfile(this.clientHandle, interfaceGuid, WlanSetProfileFlags.AllUser, xml, null, true, IntPtr.Zero, out reasonCode);
            if (result != 0)
            {
                // The buffer's capacity of 256 characters is passed as its size, so the reason
                // text is cut to fit.
                StringBuilder reason = new StringBuilder(256);
                NativeWlanApi.WlanReasonCodeToString(reasonCode, reason.Capacity, reason, IntPtr.Zero);
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, TraceSwitches.NativeApi, "WlanSetProfile failed with code {0}: {1}", new object[] { result, reason });
                return false;
            }
            // The profile is already saved at this point, so a failed position call returns false
            // even though the profile exists.
            if (position.HasValue)
            {
                return WifiHelper.Succeeded("WlanSetProfilePosition", NativeWlanApi.WlanSetProfilePosition(this.clientHandle, interfaceGuid, profileName, position.Value, IntPtr.Zero));
            }
            return true;
        }

        public bool DeleteProfile(WifiProfile wifiProfile)
        {
            if (this.GetHandle() == IntPtr.Zero)
            {
                return false;
            }
            // Uses the same fallback to the SSID as Connect, so a profile created without a name
            // is deleted by its SSID.
            string profileName = string.IsNullOrEmpty(wifiProfile.ProfileName) ? wifiProfile.Ssid : wifiProfile.ProfileName;
            return WifiHelper.Succeeded("WlanDeleteProfile", NativeWlanApi.WlanDeleteProfile(this.clientHandle, this.GetInterfaceGuid(wifiProfile), profileName, IntPtr.Zero));
        }

        /// <summary>
        /// The profile's interface; the first interface when the profile names none.
        /// </summary>
        private Guid GetInterfaceGuid(WifiProfile wifiProfile)
        {
            if (wifiProfile.InterfaceGuid != Guid.Empty)
            {
                return wifiProfile.InterfaceGuid;
            }
            IList<WlanInterfaceInfo> interfaces = this.GetInterfaces();
            // Guid.Empty when the system has no wireless interface.
            return interfaces.Count > 0 ? interfaces[0].InterfaceGuid : Guid.Empty;
        }

        private static bool Succeeded(string function, int result)
        {
            // Zero is the WLAN API's success code; any other value is traced with the function's
            // name and reported as false.
            if (result != 0)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, TraceSwitches.NativeApi, "{0} failed with code {1}.", new object[] { function, result });
                return false;
            }
            return true;
        }
    }
}
