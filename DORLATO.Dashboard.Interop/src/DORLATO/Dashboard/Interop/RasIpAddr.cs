using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASIPADDR: an IPv4 address, one byte per part, in the order they are written (a.b.c.d).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct RasIpAddr
    {
        public byte A;
        public byte B;
        public byte C;
        public byte D;
    }
}
