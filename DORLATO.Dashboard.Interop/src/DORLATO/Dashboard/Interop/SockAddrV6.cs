using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// SOCKADDR_IN6 (28 bytes). The 16 address bytes are held as two 64-bit halves in memory
    /// order: bytes 0 to 7 in AddressLow, 8 to 15 in AddressHigh.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct SockAddrV6
    {
        public ushort Family;
        public ushort Port;
        public uint FlowInfo;
        public ulong AddressLow;
        public ulong AddressHigh;
        public uint ScopeId;
    }
}
