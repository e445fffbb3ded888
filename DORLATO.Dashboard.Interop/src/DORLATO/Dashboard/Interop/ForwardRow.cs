using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// MIB_IPFORWARDROW: one IPv4 route. Addresses are in network byte order; an unused metric is
    /// -1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct ForwardRow
    {
        public int ForwardDest;
        public int ForwardMask;
        public int ForwardPolicy;
        public int ForwardNextHop;
        public int ForwardIfIndex;
        public int ForwardType;
        public int ForwardProto;
        public int ForwardAge;
        public int ForwardNextHopAS;
        public int ForwardMetric1;
        public int ForwardMetric2;
        public int ForwardMetric3;
        public int ForwardMetric4;
        public int ForwardMetric5;
    }
}
