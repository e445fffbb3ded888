/*
 * Holds a profile's launch settings on top of credentials; they are valid when the vendor GUI is
 * used or a URL is set.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Plugins.Vpn.Junos.BusinessEntities
{
    public class ProfileLaunchInfo : Credentials, ICloneable<ProfileLaunchInfo>, IProfileLaunchInfo
    {
        public string Url { get; set; }
        public string Realm { get; set; }
        public string Certificate { get; set; }
        public bool UseVendorGui { get; set; }
        public ProfileLaunchInfo Clone() => (ProfileLaunchInfo) MemberwiseClone();
        /// <summary>
        /// For example, UseVendorGui true with an empty Url still counts as valid.
        /// </summary>
        public bool IsValid => UseVendorGui || !string.IsNullOrEmpty(Url);
    }
}
