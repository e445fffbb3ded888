using System;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASNP_* flags of RASENTRY.dwfNetProtocols: the protocols negotiated over the link.
    /// </summary>
    [Flags]
    internal enum RasIpMode
    {
        Ip = 0x4,
    }
}
