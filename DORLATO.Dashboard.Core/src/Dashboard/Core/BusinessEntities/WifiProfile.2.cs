/*
 * Describes a saved or seen Wi-Fi network: its SSID, profile name, type and security settings.
 * ProfileType sorts it as Corporate, Favorite or Other using the static CorporateProfiles list,
 * which all instances share. Equality is loose on profile names, so an unnamed network matches a
 * saved profile with the same SSID and type.
 */
using NotifyObject = DORLATO.Dashboard.Core.BusinessEntities.NotifyObject;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class WifiProfile : NotifyObject
    {
        public virtual string ProfileName { get; set; }

        public string Ssid { get; set; }

        public NetworkType NetworkType { get; set; }

        public WifiAuthenticationAlgorithm AuthAlgorithm { get; set; }

        public WifiCipherAlgorithm CipherAlgorithm { get; set; }

        public bool IsSecurityEnabled { get; set; }

        [XmlIgnore]
        public Guid InterfaceGuid { get; set; }

        public virtual ProfileType ProfileType
        {
            get
            {
                return GetProfileType();
            }
        }

        /// <summary>
        /// Static, so it is shared by every profile; null means no network counts as corporate.
        /// </summary>
        public static WifiProfile[] CorporateProfiles { get; set; }

        private ProfileType GetProfileType()
        {
            // Checked first, so a corporate SSID is Corporate even without a profile name.
            if (IsCorpWifi(Ssid))
            {
                return ProfileType.Corporate;
            }
            else if (string.IsNullOrEmpty(ProfileName))
            {
                return ProfileType.Other;
            }
            return ProfileType.Favorite;
        }

        private bool IsCorpWifi(string name)
        {
            if (CorporateProfiles != null)
            {
                foreach (WifiProfile profile in CorporateProfiles)
                {
                    // Compares the SSID passed in with each corporate entry's ProfileName, not
                    // with its Ssid.
                    if (name == profile.ProfileName)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            WifiProfile profile = obj as WifiProfile;
            if (profile == null)
            {
                return false;
            }
            // An empty name on either side counts as a match. For example, an unnamed "Home"
            // equals a "Home" named "Home-Profile" of the same type, but two differently named
            // "Home" profiles do not, so equality is not transitive.
            var sameName = string.IsNullOrEmpty(profile.ProfileName) ||
                           string.IsNullOrEmpty(this.ProfileName) ||
                           profile.ProfileName == this.ProfileName;
            return profile.Ssid == this.Ssid && sameName && this.NetworkType == profile.NetworkType;
        }

        public override int GetHashCode()
        {
            // Leaves out ProfileName because profiles that compare equal may differ in it.
            return (this.Ssid == null ? 0 : this.Ssid.GetHashCode()) +
                   this.NetworkType.GetHashCode();
        }

        public WifiProfile Clone()
        {
            // Shallow copy, so reference-type members are shared with the original.
            return (WifiProfile)this.MemberwiseClone();
        }
    }
}
