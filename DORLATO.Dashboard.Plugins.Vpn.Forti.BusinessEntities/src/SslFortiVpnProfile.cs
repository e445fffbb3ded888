/*
 * Builds an SSL Forti profile on BasicVpnProfile, adding launch info that supplies the gateway,
 * takes part in validity and is copied separately when cloning.
 */
namespace DORLATO.Dashboard.Plugins.Vpn.Forti.BusinessEntities
{
    using System.Xml.Serialization;
    using Core.BusinessEntities;
    using Core.Interfaces;
    using VpnClient.BusinessEntities;
    using Properties;

    public class SslFortiVpnProfile : BasicVpnProfile<BasicVpnInfo>, IAuthenticationVpnProfile
    {
        public SslFortiProfileLaunchInfo LaunchInfo { get; set; }

        IProfileLaunchInfo IAuthenticationVpnProfile.LaunchInfo
        {
            get { return LaunchInfo; }
        }

        [XmlIgnore]
        public override string Gateway
        {
            get
            {
                return LaunchInfo.Server;
            }
        }

        public SslFortiVpnProfile()
        {
            // Created here because Gateway and IsValid dereference LaunchInfo with no null check;
            // Info must already exist from the base constructor for the next line.
            LaunchInfo = new SslFortiProfileLaunchInfo();

            Info.AdapterName = GlobalSettings.Default.AdapterName;
        }

        public override bool IsValid
        {
            get
            {
                return !string.IsNullOrEmpty(Info.Name) && Info.Device != null && LaunchInfo.IsValid;
            }
        }

        protected override IVpnProfile InternalClone()
        {
            var clone = base.InternalClone() as SslFortiVpnProfile;

            // Gives the clone its own launch info instead of whatever base.InternalClone left
            // there, so editing the clone's server or settings leaves the original unchanged.
            clone.LaunchInfo = LaunchInfo.Clone();

            return clone;
        }

        BasicVpnInfo IGenericVpnProfile.Info
        {
            get{ return Info;}
        }
    }
}
