namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// Phone number patterns.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class PhoneNumber : global::System.Configuration.ApplicationSettingsBase {
        
        private static PhoneNumber defaultInstance = ((PhoneNumber)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new PhoneNumber())));
        
        public static PhoneNumber Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// A hotspot login name holding a phone number; group 1 is the number.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("^\\+?(\\d{9,15})(@.*)?$")]
        public string UserNamePattern {
            get {
                return ((string)(this["UserNamePattern"]));
            }
        }
    }
}
