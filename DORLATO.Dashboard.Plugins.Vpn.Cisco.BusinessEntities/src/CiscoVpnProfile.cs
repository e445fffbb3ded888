namespace DORLATO.Dashboard.Plugins.Vpn.Cisco.BusinessEntities
{
    using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
    public class CiscoVpnProfile : BasicVpnProfile<CiscoVpnInfo>
    {
        /// <summary>
        /// An empty string counts as missing, so a profile with a blank name is never valid.
        /// </summary>
        public string ProfileName { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public override bool IsValid
        {
            get
            {
                // Short-circuit order matters: base checks run before Info.Device is read, and a
                // null or empty ProfileName makes the profile invalid without touching Info.
                return base.IsValid && !string.IsNullOrEmpty(this.ProfileName) && this.Info.Device != null;
            }
        }
    }
}
