namespace DORLATO.Dashboard.Plugins.Usage.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class GlobalSettings : global::System.Configuration.ApplicationSettingsBase {
        public GlobalSettings() {
        }
        private static GlobalSettings defaultInstance = ((GlobalSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new GlobalSettings())));
        
        public static GlobalSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<panels:PaddedStackPanel xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/pre" +
            "sentation\"\r\n  xmlns:panels=\"clr-namespace:DORLATO.Dashboard.CoreUI.Panels;assemb" +
            "ly=DORLATO.Dashboard.CoreUI\"\r\n  xmlns:x=\"http://schemas.microsoft.com/winfx/200" +
            "6/xaml\"\r\n  xmlns:cmds=\"clr-namespace:DORLATO.Dashboard.ClientCommands;assembly" +
            "=DORLATO.Dashboard.ClientCommands\"\r\n  xmlns:coreCmds=\"clr-namespace:DORLATO.Dashboard" +
            ".CoreUI.Commands;assembly=DORLATO.Dashboard.CoreUI\"\r\n  xmlns:coreControls=\"clr-n" +
            "amespace:DORLATO.Dashboard.CoreUI.Controls;assembly=DORLATO.Dashboard.CoreUI\"\r\n  Sep" +
            "arator=\"8\">{0}</panels:PaddedStackPanel>")]
        public string PanelsContainer {
            get {
                return ((string)(this["PanelsContainer"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Usage")]
        public string ResourceUsageResName {
            get {
                return ((string)(this["ResourceUsageResName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsWifiPluginEnabled {
            get {
                return ((bool)(this["IsWifiPluginEnabled"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsMobilePluginEnabled {
            get {
                return ((bool)(this["IsMobilePluginEnabled"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsDorlatoMobilePluginEnabled {
            get {
                return ((bool)(this["IsDorlatoMobilePluginEnabled"]));
            }
        }
    }
}
