using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// What a VPN plug-in brings: the client class the VPN service creates for it, and the name
    /// shown for it. The service matches clients to a VpnType by reference.
    /// </summary>
    public class VpnType
    {
        /// <summary>
        /// The client class; it must implement IVpnClient and have a public constructor without
        /// parameters.
        /// </summary>
        public Type Type { get; set; }

        public CultureAwareLabel FriendlyName { get; set; }
    }
}
