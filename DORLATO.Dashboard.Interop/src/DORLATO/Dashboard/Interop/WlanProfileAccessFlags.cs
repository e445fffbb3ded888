using System;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// The WLAN_READ_ACCESS, WLAN_EXECUTE_ACCESS and WLAN_WRITE_ACCESS rights that WlanGetProfile
    /// reports; each includes the ones before it.
    /// </summary>
    [Flags]
    internal enum WlanProfileAccessFlags : uint
    {
        /// <summary>STANDARD_RIGHTS_READ | FILE_READ_DATA.</summary>
        ReadAccess = 0x00020001,

        /// <summary>ReadAccess | STANDARD_RIGHTS_EXECUTE | FILE_EXECUTE.</summary>
        ExecuteAccess = 0x00020021,

        /// <summary>ExecuteAccess | STANDARD_RIGHTS_WRITE | FILE_WRITE_DATA | DELETE | WRITE_DAC.</summary>
        WriteAccess = 0x00070023,
    }
}
