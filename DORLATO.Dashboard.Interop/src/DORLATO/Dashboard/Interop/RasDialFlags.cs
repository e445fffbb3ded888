using System;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASEO2_* flags of RASENTRY.dwfOptions2.
    /// </summary>
    [Flags]
    internal enum RasDialFlags : uint
    {
        SecureFileAndPrint = 0x1,
        DontNegotiateMultilink = 0x4,
        Internet = 0x20,
    }
}
