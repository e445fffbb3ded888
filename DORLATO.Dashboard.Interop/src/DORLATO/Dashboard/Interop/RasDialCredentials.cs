using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASCREDENTIALS: the user name, password and domain stored for an entry. Mask tells which
    /// members are read or written.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
    internal struct RasDialCredentials
    {
        public int Size;
        public CredentialsOperation Mask;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
        public string UserName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
        public string Password;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Domain;
    }
}
