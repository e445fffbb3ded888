namespace DashBoard.Operators.DORLATO.DefaultOperator {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class RasConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IRasConfiguration {
        public RasConfig() {
        }

        private static RasConfig defaultInstance = ((RasConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new RasConfig())));

        public static RasConfig Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Mobile Network Connection By DORLATO")]
        public string ConnectivityName {
            get {
                return ((string)(this["ConnectivityName"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("*99***1#")]
        public string DialNumber {
            get {
                return ((string)(this["DialNumber"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection KnownApns {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["KnownApns"]));
            }
        }
    }
}
