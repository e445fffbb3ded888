namespace DORLATO.Dashboard.Plugins.Mobile.Gobi2K.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Metrics : global::System.Configuration.ApplicationSettingsBase {
        
        private static Metrics defaultInstance = ((Metrics)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Metrics())));
        
        public static Metrics Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("40")]
        public int GobiDevice {
            get {
                return ((int)(this["GobiDevice"]));
            }
        }
    }
}
