using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// IP_ADDRESS_PREFIX: a destination address and the length of its prefix in bits.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct ForwardDestination
    {
        public SockAddress Prefix;
        public byte PrefixLength;
    }
}
