using System;
using System.Net;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// One entry of the IP routing table. An IPv4 entry read from the legacy table carries a
    /// Mask and a Policy; an entry of the extended (IPv4 and IPv6) table carries a PrefixLength
    /// and a SitePrefixLength instead.
    /// </summary>
    [Serializable]
    public class RouteInfo
    {
        /// <summary>
        /// Index of the network interface the route goes through.
        /// </summary>
        public int InterfaceIndex { get; set; }

        public IPAddress Destination { get; set; }

        /// <summary>
        /// Null when the route came from the extended table (see PrefixLength).
        /// </summary>
        public IPAddress Mask { get; set; }

        public byte PrefixLength { get; set; }

        public byte SitePrefixLength { get; set; }

        /// <summary>
        /// The gateway.
        /// </summary>
        public IPAddress NextHop { get; set; }

        public int Policy { get; set; }

        public int Metric { get; set; }
    }
}
