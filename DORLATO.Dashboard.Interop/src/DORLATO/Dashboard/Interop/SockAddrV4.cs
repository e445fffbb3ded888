using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// SOCKADDR_IN (16 bytes). Address is in network byte order, as IPAddress.Address holds it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct SockAddrV4
    {
        public ushort Family;
        public ushort Port;
        public uint Address;
        public fixed byte Zero[8];
    }
}
