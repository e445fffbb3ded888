#pragma warning disable

namespace Dashboard.Operators.DORLATO.DefaultOperator {
    /// <summary>
    /// Classe de paramètres fortement typée.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class RasConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IRasConfiguration {
        
        public string TranslateMessage(global::DORLATO.Dashboard.Core.Exceptions.RasException rasException, global::DORLATO.Dashboard.Core.BusinessEntities.MobileNetworkInformation networkInfo)
        {
            return null;
        }

        public RasConfig() {
        }
        private static RasConfig defaultInstance = ((RasConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new RasConfig())));
        public static RasConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Mobile Connection By DORLATO")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string MobileConnectivityName {
            get {
                return ((string)(this["MobileConnectivityName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("*99***1#")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string DialNumber {
            get {
                return ((string)(this["DialNumber"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection KnownApns {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["KnownApns"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection UnallowedApns {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["UnallowedApns"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RTC by DORLATO")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RtcConnectivityName {
            get {
                return ((string)(this["RtcConnectivityName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection PreferredNdisPatterns {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["PreferredNdisPatterns"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool AllowNdis {
            get {
                return ((bool)(this["AllowNdis"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool OnlyKnownApns {
            get {
                return ((bool)(this["OnlyKnownApns"]));
            }
        }
    }
}

#pragma warning restore
