using System;

namespace DORLATO
{
    /// <summary>
    /// Which of the connection parameters the NDIS server reads: each flag names one field of
    /// _NDIS_Entry_Parma or the credentials. With none, it attaches with the device's own.
    /// </summary>
    [Flags]
    internal enum NdisConnectFlags : ushort
    {
        AttachOP = 0x0000,
        CONNECTION_FLAG_TECH_PREFERENCE = 0x0001,
        CONNECTION_FLAG_PROFILE_ID = 0x0002,
        CONNECTION_FLAG_PRIMARY_DNS_PREFERENCE = 0x0004,
        CONNECTION_FLAG_SECONDARY_DNS_PREFERENCE = 0x0008,
        CONNECTION_FLAG_PRIMARY_NBNS_PREFERENCE = 0x0010,
        CONNECTION_FLAG_SECONDARY_NBNS_PREFERENCE = 0x0020,
        CONNECTION_FLAG_IPV4_ADDRESS_PREFERENCE = 0x0040,
        CONNECTION_FLAG_AUTH_PREFERENCE = 0x0080,
        CONNECTION_FLAG_USRID = 0x0100,
        CONNECTION_FLAG_USRID_PASSWORD = 0x0200
    }
}
