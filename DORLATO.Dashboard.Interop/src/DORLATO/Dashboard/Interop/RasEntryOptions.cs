/*
 * Option bits of a phone-book entry, combined with | into one uint; for example RequirePAP |
 * SwCompression is 0x40000 + 0x200 = 0x40200.
 */
using System;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASEO_* flags of RASENTRY.dwfOptions.
    /// </summary>
    [Flags]
    internal enum RasEntryOptions : uint
    {
        SpecificIpAddr = 0x2,
        SpecificNameServers = 0x4,
        RemoteDefaultGateway = 0x10,
        SwCompression = 0x200,
        SecureLocalFiles = 0x10000,
        RequirePAP = 0x40000,
        RequireSPAP = 0x80000,
        Custom = 0x100000,
        RequireCHAP = 0x8000000,
        RequireMsCHAP = 0x10000000,
        RequireMsCHAP2 = 0x20000000,
    }
}
