/*
 * Managed copy of the native interface row used by IP Helper interface calls; field order, widths
 * and the inline zone array reproduce the 168-byte native layout.
 */
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// MIB_IPINTERFACE_ROW (168 bytes): the IP settings of one interface for one address family.
    /// Metric is the interface metric that Windows adds to each route's own metric.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct NativeInterfaceRow
    {
        /// <summary>
        /// A get call needs Family plus InterfaceLuid or InterfaceIndex filled in to pick the row.
        /// </summary>
        public AddressFamilyKind Family;
        public ulong InterfaceLuid;
        public int InterfaceIndex;
        public uint MaxReassemblySize;
        public ulong InterfaceIdentifier;
        public uint MinRouterAdvertisementInterval;
        public uint MaxRouterAdvertisementInterval;
        public byte AdvertisingEnabled;
        public byte ForwardingEnabled;
        public byte WeakHostSend;
        public byte WeakHostReceive;
        /// <summary>
        /// A native BOOLEAN kept as a byte; when it is nonzero, Windows computes the interface
        /// Metric itself.
        /// </summary>
        public byte UseAutomaticMetric;
        public byte UseNeighborUnreachabilityDetection;
        public byte ManagedAddressConfigurationSupported;
        public byte OtherStatefulConfigurationSupported;
        public byte AdvertiseDefaultRoute;
        public int RouterDiscoveryBehavior;
        public uint DadTransmits;
        public uint BaseReachableTime;
        public uint RetransmitTime;
        public uint PathMtuDiscoveryTimeout;
        public int LinkLocalAddressBehavior;
        public uint LinkLocalAddressTimeout;
        /// <summary>
        /// A fixed buffer stores the 16 zone indices inline, as the native array does, which is why
        /// the struct is unsafe.
        /// </summary>
        public fixed uint ZoneIndices[16];
        public uint SitePrefixLength;
        public int Metric;
        public uint NlMtu;
        public byte Connected;
        public byte SupportsWakeUpPatterns;
        public byte SupportsNeighborDiscovery;
        public byte SupportsRouterDiscovery;
        public uint ReachableTime;
        public byte TransmitOffload;
        public byte ReceiveOffload;
        public byte DisableDefaultRoutes;
    }
}
