/*
 * Managed copy of the native route row that IP Helper route calls read and write; the sequential
 * layout means field order and widths must match the native structure exactly.
 */
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// MIB_IPFORWARD_ROW2: one IPv4 or IPv6 route (104 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct ForwardRowEx
    {
        public ulong InterfaceLuid;
        public uint InterfaceIndex;
        public ForwardDestination DestinationPrefix;
        public SockAddress NextHop;
        public byte SitePrefixLength;
        public uint ValidLifetime;
        public uint PreferredLifetime;
        /// <summary>
        /// The route's own metric, which Windows adds to the interface metric.
        /// </summary>
        public uint Metric;
        public RouteProtocol Protocol;
        public byte Loopback;
        public byte AutoconfigureAddress;
        public byte Publish;
        public byte Immortal;
        public uint Age;
        public int Origin;
    }
}
