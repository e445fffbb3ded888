namespace DashBoard.Operators.DORLATO.DORLATO {
    
    /// <summary>
    /// Paramètres pour la connexion Wi-Fi
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed partial class WifiConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IWifiConfiguration {
        
        public WifiConfig() {
        }
        
        private static WifiConfig defaultInstance = ((WifiConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WifiConfig())));

        public static WifiConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.DashBoard.Core.BusinessEntities.WifiProfile[] CorporateProfiles {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.WifiProfile[])(this["CorporateProfiles"]));
            }
        }
    }
}
