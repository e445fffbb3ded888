#pragma warning disable 1591

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Metrics : global::System.Configuration.ApplicationSettingsBase {
        
        public Metrics() {
        }
        
        private static Metrics defaultInstance = ((Metrics)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Metrics())));
        
        public static Metrics Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int WebTrotter {
            get {
                return ((int)(this["WebTrotter"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::System.Nullable<int> UnknownDevice {
            get {
                return ((global::System.Nullable<int>)(this["UnknownDevice"]));
            }
        }
    }
}

#pragma warning restore 1591
