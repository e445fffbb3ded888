/*
 * Junos VPN profile whose gateway comes from its launch settings; validity needs a name, a device
 * and valid launch settings, and clones get their own launch settings.
 */
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.Vpn.Junos.BusinessEntities
{
    public class JunosVpnProfile : BasicVpnProfile<Core.BusinessEntities.BasicVpnInfo>, IAuthenticationVpnProfile
    {
        public ProfileLaunchInfo LaunchInfo { get; set; }
        IProfileLaunchInfo IAuthenticationVpnProfile.LaunchInfo => LaunchInfo;

        /// <summary>
        /// Gateway is derived from LaunchInfo.Url, so XML serialization skips it.
        /// </summary>
        [XmlIgnore]
        public override string Gateway => LaunchInfo.Url;

        public JunosVpnProfile()
        {
            // Created up front so Gateway and IsValid can read LaunchInfo on a new profile.
            LaunchInfo = new ProfileLaunchInfo();
        }

        public override bool IsValid => !string.IsNullOrEmpty(Info.Name)
                                       && Info.Device != null
                                       && LaunchInfo.IsValid;

        protected override IVpnProfile InternalClone()
        {
            var clone = base.InternalClone() as JunosVpnProfile;
            clone.LaunchInfo = LaunchInfo.Clone();
            return clone;
        }
        
        Core.BusinessEntities.BasicVpnInfo IGenericVpnProfile.Info => Info;
    }
}
