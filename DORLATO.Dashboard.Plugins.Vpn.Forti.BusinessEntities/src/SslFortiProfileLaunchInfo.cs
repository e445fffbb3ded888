/*
 * Carries an SSL Forti profile's launch settings on top of inherited credentials, with a shallow
 * Clone and a validity check.
 */
namespace DORLATO.Dashboard.Plugins.Vpn.Forti.BusinessEntities
{
    using Core.BusinessEntities;
    using Core.Interfaces;

    public class SslFortiProfileLaunchInfo : Credentials, ICloneable<SslFortiProfileLaunchInfo>, IProfileLaunchInfo, IValidatedElement
    {
        public string SettingsName { get; set; }
        public string Server { get; set; }
        public string Certificate { get; set; }
        public bool UseVendorGui { get; set; }
        public bool IgnoreCertificateWarning { get; set; }

        public SslFortiProfileLaunchInfo Clone()
        {
            return (SslFortiProfileLaunchInfo)MemberwiseClone();
        }

        public bool IsValid
        {
            // Valid when the vendor GUI is used or SettingsName or Server is non-empty; for
            // example, Server "vpn" with everything else empty passes.
            get { return UseVendorGui || !string.IsNullOrEmpty(SettingsName) || !string.IsNullOrEmpty(Server); }
        }
    }
}
