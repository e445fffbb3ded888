/*
 * Regular-expression patterns for phone numbers, read-only from the application configuration
 * through one synchronized shared instance.
 */
namespace DORLATO.Dashboard.Interop.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class NumbersSettings : global::System.Configuration.ApplicationSettingsBase {
        public NumbersSettings() {
        }
        private static NumbersSettings defaultInstance = ((NumbersSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new NumbersSettings())));
        
        public static NumbersSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("^\\+?[0-9#*]{1,20}$")]
        public string PhoneNumberPattern {
            get {
                return ((string)(this["PhoneNumberPattern"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("^0[0-9]+$")]
        public string LocalNumberPattern {
            get {
                return ((string)(this["LocalNumberPattern"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("^[0-9#*]{1,5}$")]
        public string SpecialNumberPattern {
            get {
                return ((string)(this["SpecialNumberPattern"]));
            }
        }
    }
}
