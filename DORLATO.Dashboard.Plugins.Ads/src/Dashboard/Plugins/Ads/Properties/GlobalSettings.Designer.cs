using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;

namespace DORLATO.Dashboard.Plugins.Ads.Properties
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class GlobalSettings : ApplicationSettingsBase
    {
        private static GlobalSettings defaultInstance = (GlobalSettings)SettingsBase.Synchronized(new GlobalSettings());

        public GlobalSettings()
        {
        }

        public static GlobalSettings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<AdsUpdateInfo xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <Duration>00:02:00</Duration>\r\n  <Items>\r\n    <Advertisement>\r\n      <Name>WebTrotter.png</Name>\r\n    </Advertisement>\r\n    <Advertisement>\r\n      <Name>Pack_SECU_468x60_V32.jpg</Name>\r\n      <LinkUrl>http://protection.example?sfrcpid=t7_gestsec_bangest</LinkUrl>\r\n      <Description>Découvrez le pack sécurité</Description>\r\n    </Advertisement>\r\n    <Advertisement>\r\n      <Name>pub_info_conso.jpg</Name>\r\n      <LinkUrl>http://account.example?sfrcpid=t7_gestic_bangest</LinkUrl>\r\n      <Description>Accédez à votre Info Conso en ligne</Description>\r\n    </Advertisement>\r\n  </Items>\r\n</AdsUpdateInfo>")]
        public AdsUpdateInfo Ads20810
        {
            get { return (AdsUpdateInfo)this[CallerVerifier.GetString(-625099700)]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<AdsUpdateInfo xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <Duration>00:00:20</Duration>\r\n  <Items>\r\n    <Advertisement>\r\n      <Name>LePortailLANVALIO.jpg</Name>\r\n      <LinkUrl>http://www.portal.example</LinkUrl>\r\n      <Description>http://www.portal.example</Description>\r\n    </Advertisement>\r\n  </Items>\r\n</AdsUpdateInfo>")]
        public AdsUpdateInfo Ads64710
        {
            get { return (AdsUpdateInfo)this[CallerVerifier.GetString(-625099651)]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<AdsUpdateInfo xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <Duration>00:00:20</Duration>\r\n  <Items>\r\n    <Advertisement>\r\n      <Name>NeufboxEvolution.jpg</Name>\r\n      <LinkUrl>http://box.example</LinkUrl>\r\n      <Description>Découvrez l'expérience neuf box EVOLUTION</Description>\r\n    </Advertisement>\r\n  </Items>\r\n</AdsUpdateInfo>")]
        public AdsUpdateInfo AdsDefault
        {
            get { return (AdsUpdateInfo)this[CallerVerifier.GetString(-625099666)]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<AdsUpdateInfo xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <Duration>00:00:20</Duration>\r\n  <Items>\r\n    <Advertisement>\r\n      <Name>GARRITRO.jpg</Name>\r\n      <LinkUrl>http://pro.example/internet-et-reseau/internet-mobile/forfait-internet-mobile-pro/</LinkUrl>\r\n      <Description>Pro Connect</Description>\r\n    </Advertisement>\r\n  </Items>\r\n</AdsUpdateInfo>")]
        public AdsUpdateInfo AdsGARRITRO
        {
            get { return (AdsUpdateInfo)this[CallerVerifier.GetString(-625099619)]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool IsEnabled
        {
            get { return (bool)this[CallerVerifier.GetString(-625099632)]; }
        }
    }
}
