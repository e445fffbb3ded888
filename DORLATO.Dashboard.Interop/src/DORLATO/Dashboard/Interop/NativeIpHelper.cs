using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// IP Helper API (iphlpapi.dll) declarations, as Windows declares them. The *2 functions and
    /// GetIpInterfaceEntry exist from Windows Vista on.
    /// </summary>
    internal static class NativeIpHelper
    {
        private const string IpHelperDll = "iphlpapi.dll";

        /// <summary>
        /// Copies the IPv4 routing table (MIB_IPFORWARDTABLE) into the buffer. With a buffer too
        /// small, or none, it returns ERROR_INSUFFICIENT_BUFFER (122) and writes the size needed.
        /// </summary>
        [DllImport(IpHelperDll, EntryPoint = "GetIpForwardTable", ExactSpelling = true)]
        internal static extern int GetIpForwardTable(IntPtr pIpForwardTable, ref int pdwSize, [MarshalAs(UnmanagedType.Bool)] bool bOrder);

        [DllImport(IpHelperDll, EntryPoint = "CreateIpForwardEntry", ExactSpelling = true)]
        internal static extern int CreateIpForwardEntry(ref ForwardRow pRoute);

        [DllImport(IpHelperDll, EntryPoint = "SetIpForwardEntry", ExactSpelling = true)]
        internal static extern int SetIpForwardEntry(ref ForwardRow pRoute);

        [DllImport(IpHelperDll, EntryPoint = "DeleteIpForwardEntry", ExactSpelling = true)]
        internal static extern int DeleteIpForwardEntry(ref ForwardRow pRoute);

        /// <summary>
        /// Addresses are IPv4 in network byte order, as IPAddress.Address holds them.
        /// </summary>
        [DllImport(IpHelperDll, EntryPoint = "GetBestRoute", ExactSpelling = true)]
        internal static extern int GetBestRoute(int dwDestAddr, int dwSourceAddr, out ForwardRow pBestRoute);

        /// <summary>
        /// Allocates a MIB_IPFORWARD_TABLE2 for the family (AF_UNSPEC for both); the table must be
        /// released with FreeMibTable.
        /// </summary>
        [DllImport(IpHelperDll, EntryPoint = "GetIpForwardTable2", ExactSpelling = true)]
        internal static extern int GetIpForwardTable2(AddressFamilyKind family, out IntPtr table);

        [DllImport(IpHelperDll, EntryPoint = "FreeMibTable", ExactSpelling = true)]
        internal static extern void FreeMibTable(IntPtr memory);

        [DllImport(IpHelperDll, EntryPoint = "CreateIpForwardEntry2", ExactSpelling = true)]
        internal static extern int CreateIpForwardEntry2(ref ForwardRowEx row);

        [DllImport(IpHelperDll, EntryPoint = "SetIpForwardEntry2", ExactSpelling = true)]
        internal static extern int SetIpForwardEntry2(ref ForwardRowEx route);

        [DllImport(IpHelperDll, EntryPoint = "DeleteIpForwardEntry2", ExactSpelling = true)]
        internal static extern int DeleteIpForwardEntry2(ref ForwardRowEx row);

        /// <summary>
        /// Family and InterfaceIndex (or InterfaceLuid) must be set on input.
        /// </summary>
        [DllImport(IpHelperDll, EntryPoint = "GetIpInterfaceEntry", ExactSpelling = true)]
        internal static extern int GetIpInterfaceEntry(ref NativeInterfaceRow row);

        /// <summary>
        /// MIB_IFROW query; Index must be set on input.
        /// </summary>
        [DllImport(IpHelperDll, EntryPoint = "GetIfEntry", ExactSpelling = true)]
        internal static extern uint GetIfEntry(ref StatsQueryV6 pIfRow);

        /// <summary>
        /// MIB_IF_ROW2 query; InterfaceIndex (or InterfaceLuid) must be set on input.
        /// </summary>
        [DllImport(IpHelperDll, EntryPoint = "GetIfEntry2", ExactSpelling = true)]
        internal static extern uint GetIfEntry2([In, Out] StatsQueryV4 row);

        /// <summary>
        /// With an OVERLAPPED argument this returns ERROR_IO_PENDING (997) at once and signals the
        /// OVERLAPPED's event at the next change of the IPv4 routing table.
        /// </summary>
        [DllImport(IpHelperDll, EntryPoint = "NotifyRouteChange", ExactSpelling = true)]
        internal static extern int NotifyRouteChange(out IntPtr handle, ref NativeOverlapped overlapped);
    }
}
