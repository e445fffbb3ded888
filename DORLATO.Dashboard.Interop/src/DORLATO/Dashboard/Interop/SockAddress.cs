using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// SOCKADDR_INET: the union of an IPv4 and an IPv6 socket address; Family tells which one is
    /// set.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct SockAddress
    {
        [FieldOffset(0)]
        public SockAddrV4 Ipv4;

        [FieldOffset(0)]
        public SockAddrV6 Ipv6;

        [FieldOffset(0)]
        public ushort Family;
    }
}
