/*
 * Converts between the dashboard's RouteInfo entity and two native route-row layouts. ForwardRow
 * holds IPv4 addresses as 32-bit integers plus a subnet mask. ForwardRowEx holds SockAddress
 * values plus a prefix length. The row builders and the RouteInfo readers mirror each other's
 * address handling. ToIPAddress and ToSockAddr block-copy IPv6 bytes in opposite directions, so an
 * address keeps its bytes over a round trip. IPv4 packing for the rows goes through
 * RoutingService.ToInt32Address.
 */
using System;
using System.Net;
using DORLATO.Dashboard.Core.BusinessEntities;
namespace DORLATO.Dashboard.Interop
{
    internal static class RouteConverter
    {
        /// <summary>
        /// The mask is left unset here, because the prefix length describes the destination
        /// instead. InterfaceIndex and Metric are unsigned in the row and are cast to int in the
        /// default unchecked context, so values above int.MaxValue come out negative. An address of
        /// a family ToIPAddress does not handle becomes null.
        /// </summary>
        internal static DORLATO.Dashboard.Core.BusinessEntities.RouteInfo ToRouteInfoEx(ForwardRowEx row)
        {
            DORLATO.Dashboard.Core.BusinessEntities.RouteInfo result = new DORLATO.Dashboard.Core.BusinessEntities.RouteInfo();
            result.InterfaceIndex = (int)row.InterfaceIndex;
            result.Destination = RouteConverter.ToIPAddress(row.DestinationPrefix.Prefix);
            result.PrefixLength = row.DestinationPrefix.PrefixLength;
            result.SitePrefixLength = row.SitePrefixLength;
            result.NextHop = RouteConverter.ToIPAddress(row.NextHop);
            result.Metric = (int)row.Metric;
            return result;
        }
        /// <summary>
        /// Builds a RouteInfo that uses Mask rather than PrefixLength; only ForwardMetric1 is
        /// carried over as Metric.
        /// </summary>
        internal static DORLATO.Dashboard.Core.BusinessEntities.RouteInfo ToRouteInfo(ForwardRow row)
        {
            DORLATO.Dashboard.Core.BusinessEntities.RouteInfo result = new DORLATO.Dashboard.Core.BusinessEntities.RouteInfo();
            result.InterfaceIndex = row.ForwardIfIndex;
            result.Destination = new IPAddress((long)((uint)row.ForwardDest));
            result.Mask = new IPAddress((long)((uint)row.ForwardMask));
            result.NextHop = new IPAddress((long)((uint)row.ForwardNextHop));
            result.Policy = row.ForwardPolicy;
            result.Metric = row.ForwardMetric1;
            return result;
        }
        /// <summary>
        /// Destination, Mask and NextHop must be non-null IPv4 addresses, because ToInt32Address
        /// reads IPAddress.Address, which throws for IPv6. ForwardMetric1 takes the route's metric,
        /// and the four other metric slots are set to -1.
        /// </summary>
        internal static ForwardRow ToForwardRow(DORLATO.Dashboard.Core.BusinessEntities.RouteInfo ri)
        {
            ForwardRow row = new ForwardRow
            {
                ForwardProto = 0x3,
                ForwardIfIndex = ri.InterfaceIndex,
                ForwardDest = RoutingService.ToInt32Address(ri.Destination),
                ForwardMask = RoutingService.ToInt32Address(ri.Mask),
                ForwardNextHop = RoutingService.ToInt32Address(ri.NextHop),
                ForwardPolicy = ri.Policy,
                ForwardMetric1 = ri.Metric,
                ForwardMetric2 = -1,
                ForwardMetric3 = -1,
                ForwardMetric4 = -1,
                ForwardMetric5 = -1
            };
            return row;
        }
        /// <summary>
        /// Accepts IPv4 and IPv6 through ToSockAddr, so Destination and NextHop must be non-null;
        /// any other family is written as a default SockAddress. Both lifetimes are set to all bits
        /// set, the largest uint value.
        /// </summary>
        internal static ForwardRowEx ToForwardRowEx(DORLATO.Dashboard.Core.BusinessEntities.RouteInfo ri)
        {
            ForwardRowEx result = new ForwardRowEx
            {
                Protocol = RouteProtocol.RouteProtocolNetMgmt,
                InterfaceIndex = (uint)ri.InterfaceIndex,
                DestinationPrefix = new ForwardDestination
                {
                    PrefixLength = ri.PrefixLength,
                    Prefix = RouteConverter.ToSockAddr(ri.Destination)
                },
                NextHop = RouteConverter.ToSockAddr(ri.NextHop),
                Metric = (uint)ri.Metric,
                SitePrefixLength = ri.SitePrefixLength,
                PreferredLifetime = 0xFFFFFFFF,
                ValidLifetime = 0xFFFFFFFF
            };
            return result;
        }
        /// <summary>
        /// Switches on the stored family code; any family other than the two handled yields null,
        /// so callers must allow a null Destination or NextHop.
        /// </summary>
        internal static System.Net.IPAddress ToIPAddress(SockAddress sa)
        {
            System.Net.IPAddress result;
            switch ((AddressFamilyKind)sa.Family)
            {
                case AddressFamilyKind.af_inet:
                    result = new System.Net.IPAddress((long)sa.Ipv4.Address);
                    break;
                case AddressFamilyKind.af_inet6:
                    {
                        // The two 64-bit halves are laid out low then high and block-copied as raw
                        // memory into 16 bytes, giving the same byte order that ToSockAddr read
                        // from GetAddressBytes. The scope id is carried into the result.
                        ulong[] array = new ulong[]
                        {
                            sa.Ipv6.AddressLow,
                            sa.Ipv6.AddressHigh
                        };
                        byte[] array2 = new byte[16];
                        Buffer.BlockCopy(array, 0, array2, 0, array2.Length);
                        result = new System.Net.IPAddress(array2, (long)sa.Ipv6.ScopeId);
                        break;
                    }
                default:
                    result = null;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Fills only the Ipv4 or the Ipv6 member, whichever matches the address family, and sets
        /// that member's family code; ip must not be null.
        /// </summary>
        internal static SockAddress ToSockAddr(System.Net.IPAddress ip)
        {
            SockAddress sockAddr;
            switch (ip.AddressFamily)
            {
                case System.Net.Sockets.AddressFamily.InterNetwork:
                    sockAddr = new SockAddress
                    {
                        Ipv4 = new SockAddrV4
                        {
                            Family = 2,
                            Address = (uint)RoutingService.ToInt32Address(ip)
                        }
                    };
                    break;
                case System.Net.Sockets.AddressFamily.InterNetworkV6:
                    {
                        ulong[] parts = new ulong[2];
                        byte[] addressBytes = ip.GetAddressBytes();
                        // GetAddressBytes returns 16 bytes for IPv6, which exactly fills the two
                        // ulongs; the first eight bytes become AddressLow, reversing the copy in
                        // ToIPAddress.
                        Buffer.BlockCopy(addressBytes, 0, parts, 0, addressBytes.Length);
                        sockAddr = new SockAddress
                        {
                            Ipv6 = new SockAddrV6
                            {
                                Family = 0x17,
                                AddressLow = parts[0],
                                AddressHigh = parts[1]
                            }
                        };
                        break;
                    }
                // Families other than these two give a default structure instead of an exception.
                default:
                    sockAddr = default(SockAddress);
                    break;
            }
            return sockAddr;
        }
    }
}
