/*
 * Holds the launch settings of a Juniper profile on top of the inherited Credentials. Clone makes
 * a shallow copy of them.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Plugins.Vpn.Juniper.BusinessEntities
{
    public class ProfileLaunchInfo : Credentials, ICloneable<ProfileLaunchInfo>, IProfileLaunchInfo
    {
        public string Url { get; set; }
        public string Realm { get; set; }
        public string Certificate { get; set; }
        public bool UseVendorGui { get; set; }

        public ProfileLaunchInfo Clone()
        {
            // String fields are immutable, so the copy is independent for them; any reference-type
            // fields would be shared.
            return (ProfileLaunchInfo)MemberwiseClone();
        }

        public bool IsValid
        {
            get
            {
                // For example, UseVendorGui false with Url "" is invalid.
                return UseVendorGui || !string.IsNullOrEmpty(Url);
            }
        }
    }
}
