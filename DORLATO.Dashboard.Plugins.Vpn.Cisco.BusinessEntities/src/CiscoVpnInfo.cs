namespace DORLATO.Dashboard.Plugins.Vpn.Cisco.BusinessEntities
{
    using DORLATO.Dashboard.Core.BusinessEntities;

    /// <summary>
    /// This class is an implementation of the BasicVpnInfo for the Cisco VPN control
    /// </summary>
    public class CiscoVpnInfo : BasicVpnInfo
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is process hidden.
        /// </summary>
        /// <value><c>true</c> if this instance is process hidden; otherwise, <c>false</c>.</value>
        public bool IsProcessHidden { get; set; }
    }
}
