using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// How a mobile device carries data. These are flags: a device plug-in reports all the ways it
    /// supports, and the administrator's allowed set is built by adding flags to each other.
    /// </summary>
    [Flags]
    public enum MobileConnectionType
    {
        /// <summary>
        /// Dial-up through the Windows remote access service (RAS).
        /// </summary>
        Ras = 0x01,

        /// <summary>
        /// A network adapter driven by the device's NDIS driver.
        /// </summary>
        Ndis = 0x02,
        NDIS = Ndis,

        /// <summary>
        /// A device driven through the Windows mobile broadband (WWAN) interface.
        /// </summary>
        WWAN = 0x04,

        /// <summary>
        /// The integrated wide-area modem.
        /// </summary>
        WUAN = 0x08,

        /// <summary>
        /// A smartphone or router reached from the PC through its web interface; its data
        /// connection goes through the NDIS helper of its plug-in.
        /// </summary>
        PCSmartphone = 0x10 | Ndis,

        /// <summary>
        /// A router reached over its Wi-Fi network; its data connection goes through the NDIS
        /// helper of its plug-in.
        /// </summary>
        Wifi = 0x20 | Ndis,

        All = Ras | Ndis | WWAN | WUAN | PCSmartphone | Wifi,
    }
}
