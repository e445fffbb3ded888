using System;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASCM_* flags of RASCREDENTIALS.dwMask.
    /// </summary>
    [Flags]
    internal enum CredentialsOperation : uint
    {
        UserName = 0x1,
        Password = 0x2,
        Domain = 0x4,
    }
}
