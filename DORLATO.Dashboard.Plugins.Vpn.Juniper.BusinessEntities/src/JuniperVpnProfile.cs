/*
 * Holds a Juniper VPN profile whose connection settings live in one ProfileLaunchInfo object, with
 * Url, UserName, Realm and Certificate passed straight through to it. The ShouldSerialize methods
 * keep those four out of the XML as top-level elements, so they are written only inside
 * LaunchInfo. Gateway mirrors Url and is also left out of the XML. Cloning gives the copy its own
 * LaunchInfo.
 */
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.Vpn.Juniper.BusinessEntities
{
    public class JuniperVpnProfile : BasicVpnProfile<BasicVpnInfo>, IAuthenticationVpnProfile
    {
        public ProfileLaunchInfo LaunchInfo { get; set; }
        /// <summary>
        /// The same LaunchInfo object is exposed through the interface, so both views read and
        /// write the same settings.
        /// </summary>
        IProfileLaunchInfo IAuthenticationVpnProfile.LaunchInfo { get { return LaunchInfo; } }

        public string Url
        {
            // These pass-through properties dereference LaunchInfo, so setting it to null makes
            // them throw.
            get { return LaunchInfo.Url; }
            set { LaunchInfo.Url = value; }
        }

        public string UserName
        {
            get { return LaunchInfo.UserName; }
            set { LaunchInfo.UserName = value; }
        }

        public string Realm
        {
            get { return LaunchInfo.Realm; }
            set { LaunchInfo.Realm = value; }
        }

        public string Certificate
        {
            get { return LaunchInfo.Certificate; }
            set { LaunchInfo.Certificate = value; }
        }

        [XmlIgnore]
        public override string Gateway
        {
            // Read-only, with no stored value of its own.
            get { return LaunchInfo.Url; }
        }

        public string SelectedClient { get; set; }

        public JuniperVpnProfile()
        {
            // Created here so that the pass-through properties work on a new instance and during
            // XML deserialization, which calls this parameterless constructor.
            LaunchInfo = new ProfileLaunchInfo();
        }

        #region Avoid serialisation of data that's not in the original design.

        /// <summary>
        /// XmlSerializer checks a ShouldSerialize method for each property; returning false keeps
        /// the property out of the output.
        /// </summary>
        public bool ShouldSerializeUrl()
        {
            return false;
        }

        public bool ShouldSerializeUserName()
        {
            return false;
        }

        public bool ShouldSerializeRealm()
        {
            return false;
        }

        public bool ShouldSerializeCertificate()
        {
            return false;
        }

        #endregion

        public override bool IsValid
        {
            get
            {
                // For example, a named profile with a device, an empty Url and UseVendorGui false
                // is invalid.
                return !string.IsNullOrEmpty(Info.Name) && Info.Device != null && LaunchInfo.IsValid;
            }
        }

        /// ...................................................................
        /// <summary>
        /// <see cref="IVpnProfile.Clone"/>
        /// </summary>
        /// ...................................................................
        protected override IVpnProfile InternalClone()
        {
            var newInstance = base.InternalClone() as JuniperVpnProfile;

            // Edits to the clone's Url, UserName, Realm or Certificate then leave this profile
            // unchanged.
            newInstance.LaunchInfo = LaunchInfo.Clone();

            return newInstance;
        }

        BasicVpnInfo IGenericVpnProfile.Info { get { return Info; } }
    }
}
