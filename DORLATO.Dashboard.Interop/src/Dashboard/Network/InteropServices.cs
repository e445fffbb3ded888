/*
 * Declares the Windows Native Wifi API functions in wlanapi.dll for calling from managed code. A
 * session starts with WlanOpenHandle, and its client handle is passed to every other call until
 * WlanCloseHandle. Interface GUIDs from WlanEnumInterfaces select the adapter for the
 * per-interface calls. Buffers that come back through an out IntPtr are allocated by the API and
 * go back through WlanFreeMemory. Most calls return a Win32 error code, where zero means success.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Interop.WLanProfileEntities;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Resources;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Holds only static extern declarations and no state, so the caller supplies the handle and
    /// the GUID on every call.
    /// </summary>
    sealed class
        NativeWlanApi
    {
        /// <summary>
        /// The data buffer and its byte size come back together, and the caller must free the
        /// buffer with WlanFreeMemory. LPStruct passes the Guid as a pointer to a GUID, as the
        /// native signature expects.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanQueryInterface")]
        public static extern int
            WlanQueryInterface([In] IntPtr
            clientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid
            interfaceGuid, WlanInterfaceOpcode
            opCode, IntPtr
            reserved, out uint
            dataSize, out IntPtr
            data, IntPtr
            opcodeValueType);

        /// <summary>
        /// clientHandle is passed by ref, so the caller initialises it, typically to IntPtr.Zero.
        /// negotiatedVersion reports the API version the system actually grants.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanOpenHandle")]
        public static extern int
            WlanOpenHandle(uint
            clientVersion, IntPtr
            reserved, out uint
            negotiatedVersion, ref IntPtr
            clientHandle);


        /// <summary>
        /// The returned list is an API-owned buffer, and it must be freed with WlanFreeMemory after
        /// its GUIDs are copied out.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanEnumInterfaces")]
        public static extern int
            WlanEnumInterfaces([In] IntPtr
            clientHandle, IntPtr
            reserved, out IntPtr
            interfaceList);
        /// <summary>
        /// The call returns once the scan has been requested, so the results appear later, through
        /// notifications or the available network list.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanScan")]
        public static extern int
            WlanScan([In] IntPtr
            clientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid
            interfaceGuid, [In] WlanRawData
            ssid, [In] IntPtr
            ieData, IntPtr
            reserved);

        /// <summary>
        /// Releases any buffer that these functions handed back through an out IntPtr.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanFreeMemory")]
        public static extern void
            WlanFreeMemory([In] IntPtr
            memory);

        /// <summary>
        /// Once the handle is closed it is no longer valid, and notifications registered on it
        /// stop.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanCloseHandle")]
        public static extern int
            WlanCloseHandle([In] IntPtr
            clientHandle, IntPtr
            reserved);

        /// <summary>
        /// This is the only import here with SetLastError, so it alone makes
        /// Marshal.GetLastWin32Error meaningful after the call.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanGetAvailableNetworkList", SetLastError = true)]
        public static extern int
            WlanGetAvailableNetworkList([In] IntPtr
            clientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid
            interfaceGuid, [In] WlanAvailableNetworkListOptions
            flags, IntPtr
            reserved, out IntPtr
            availableNetworkList);

        /// <summary>
        /// A bool parameter is marshalled as a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanGetNetworkBssList")]
        public static extern int
            WlanGetNetworkBssList([In] IntPtr
            clientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid
            interfaceGuid, [In] IntPtr
            dot11Ssid, WlanSsidFilter
            bssType, bool
            securityEnabled, IntPtr
            reserved, out IntPtr
            bssList);
        /// <summary>
        /// The parameters are passed by reference as a pointer. The connection itself completes
        /// asynchronously after the call returns.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanConnect")]
        public static extern int
            WlanConnect([In] IntPtr
            clientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid
            interfaceGuid, [In] ref WlanConnectionParameters
            connectionParameters, IntPtr
            reserved);

        [DllImport("wlanapi.dll", EntryPoint = "WlanGetProfileList")]
        public static extern int
            WlanGetProfileList([In] IntPtr
            clientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid
            interfaceGuid, [In] IntPtr
            reserved, out IntPtr
            profileList);

        /// <summary>
        /// profileXml points to an API-allocated Unicode string, to be read with
        /// Marshal.PtrToStringUni and then freed with WlanFreeMemory. flags is both read and
        /// written by the call.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanGetProfile")]
        public static extern int
            WlanGetProfile
                ([In] IntPtr
                clientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid
                interfaceGuid, [In, MarshalAs(UnmanagedType.LPWStr)] string
                profileName, [In] IntPtr
                reserved, out IntPtr
                profileXml, ref uint
                flags, [Optional] out WlanProfileAccessFlags
                grantedAccess);

        /// <summary>
        /// On failure, reasonCode holds a WLAN reason code that can be turned into text with
        /// WlanReasonCodeToString.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanSetProfile")]
        public static extern int
            WlanSetProfile([In] IntPtr
            clientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid
            interfaceGuid, [In] WlanSetProfileFlags
            flags, [In, MarshalAs(UnmanagedType.LPWStr)] string
            profileXml, [In, Optional, MarshalAs(UnmanagedType.LPWStr)] string
            allUserProfileSecurity, [In] bool
            overwrite, [In] IntPtr
            reserved, out uint
            reasonCode);

        [DllImport("wlanapi.dll", EntryPoint = "WlanDeleteProfile")]
        public static extern int
            WlanDeleteProfile
                ([In] IntPtr
                clientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid
                interfaceGuid, [In, MarshalAs(UnmanagedType.LPWStr)] string
                profileName, [In] IntPtr
                reserved);

        [DllImport("wlanapi.dll", EntryPoint = "WlanDisconnect")]
        public static extern int
            WlanDisconnect
                (IntPtr
                clientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid
                interfaceGuid, IntPtr
                reserved);


        /// <summary>
        /// Position zero is the highest-priority profile in the list.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanSetProfilePosition")]
        public static extern int
            WlanSetProfilePosition
                (IntPtr
                clientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid
                interfaceGuid, [In, MarshalAs(UnmanagedType.LPWStr)] string
                profileName, int
                position, IntPtr
                reserved);

        //Notifications
        [DllImport("wlanapi.dll", EntryPoint = "WlanRegisterNotification")]
        public static extern int
            WlanRegisterNotification(IntPtr
            clientHandle, WlanNotificationSource
            notificationSource, bool
            ignoreDuplicate, WlanNotificationCallback
            callback, IntPtr
            context, IntPtr
            reserved, out WlanNotificationSource
            previousNotificationSource);

        /// <summary>
        /// With CharSet.Unicode the message is written into the StringBuilder, and bufferSize
        /// counts characters, so the StringBuilder's capacity must be at least that size.
        /// </summary>
        [DllImport("Wlanapi.dll", EntryPoint = "WlanReasonCodeToString", CharSet = CharSet.Unicode, ExactSpelling = false)]
        public static extern uint
            WlanReasonCodeToString(uint
            reasonCode, int
            bufferSize, StringBuilder
            stringBuffer, IntPtr
            reserved);

        /// <summary>
        /// The callback is marshalled as a function pointer, so the caller must hold a reference to
        /// the delegate for as long as it stays registered, or the garbage collector may reclaim
        /// it.
        /// </summary>
        public delegate void WlanNotificationCallback(ref WlanNotificationData
            notificationData, IntPtr
            context);
    }
}
