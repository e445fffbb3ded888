/*
 * Fixed-layout interface row filled by native code, with Unicode strings; fields must keep their
 * order and sizes. Every counter is a uint, so InOctets wraps to 0 after 4,294,967,295 bytes and a
 * reader comparing two samples must allow for the wrap.
 */
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// MIB_IFROW: an interface and its counters, as GetIfEntry fills it (the query used before
    /// Windows 7). Counters are 32-bit.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct StatsQueryV6
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Name;
        public int Index;
        public uint Type;
        public uint Mtu;
        public uint Speed;
        public uint PhysAddrLen;
        /// <summary>
        /// Always 8 bytes inline; only the first PhysAddrLen bytes are meaningful, such as 6 for an
        /// Ethernet MAC address.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] PhysAddr;
        public uint AdminStatus;
        public AdapterOperationalStatus OperStatus;
        public uint LastChange;
        public uint InOctets;
        public uint InUcastPkts;
        public uint InNUcastPkts;
        public uint InDiscards;
        public uint InErrors;
        public uint InUnknownProtos;
        public uint OutOctets;
        public uint OutUcastPkts;
        public uint OutNUcastPkts;
        public uint OutDiscards;
        public uint OutErrors;
        public uint OutQLen;
        public uint DescrLen;
        /// <summary>
        /// 256 raw bytes, of which DescrLen hold the description.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Descr;
    }
}
