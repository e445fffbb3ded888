using System;
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// WLAN_NOTIFICATION_DATA, handed to the notification callback.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WlanNotificationData
    {
        public WlanNotificationSource NotificationSource;

        /// <summary>
        /// Code whose meaning depends on the source (for example wlan_notification_acm_*).
        /// </summary>
        public uint NotificationCode;

        public Guid InterfaceGuid;

        public uint DataSize;

        /// <summary>
        /// Source- and code-specific data of DataSize bytes; may be zero.
        /// </summary>
        public IntPtr Data;
    }
}
