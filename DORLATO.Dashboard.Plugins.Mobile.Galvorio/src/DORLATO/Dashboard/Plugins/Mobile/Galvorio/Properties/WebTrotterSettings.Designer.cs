#pragma warning disable 1591

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class WebTrotterSettings : global::System.Configuration.ApplicationSettingsBase {
        
        public WebTrotterSettings() {
        }
        
        private static WebTrotterSettings defaultInstance = ((WebTrotterSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WebTrotterSettings())));
        
        public static WebTrotterSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan MinimalNetworkCheckInterval {
            get {
                return ((global::System.TimeSpan)(this["MinimalNetworkCheckInterval"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:10:00")]
        public global::System.TimeSpan MaxIdleTime {
            get {
                return ((global::System.TimeSpan)(this["MaxIdleTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1500")]
        public int Mtu {
            get {
                return ((int)(this["Mtu"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WebTrotterSettings")]
        public string SettingsResourceFilename {
            get {
                return ((string)(this["SettingsResourceFilename"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WebTrotterSettingsTitle")]
        public string SettingsTitle {
            get {
                return ((string)(this["SettingsTitle"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Mobile DORLATO")]
        public string ConnectivityName {
            get {
                return ((string)(this["ConnectivityName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Local")]
        public string SmsStorageName {
            get {
                return ((string)(this["SmsStorageName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan ConnectivityWait {
            get {
                return ((global::System.TimeSpan)(this["ConnectivityWait"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WTCredentials")]
        public string CredentialsFile {
            get {
                return ((string)(this["CredentialsFile"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("admin")]
        public string DefaultUsername {
            get {
                return ((string)(this["DefaultUsername"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("admin")]
        public string DefaultPassword {
            get {
                return ((string)(this["DefaultPassword"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int AttachRetriesCount {
            get {
                return ((int)(this["AttachRetriesCount"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan AttachRetryWait {
            get {
                return ((global::System.TimeSpan)(this["AttachRetryWait"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("yyyy\'-\'MM\'-\'dd HH\':\'mm\':\'ss")]
        public string DateTimeFormat {
            get {
                return ((string)(this["DateTimeFormat"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoLogout {
            get {
                return ((bool)(this["AutoLogout"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("__RequestVerificationToken")]
        public string VerificationTokenFieldName {
            get {
                return ((string)(this["VerificationTokenFieldName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CanConnectOnError {
            get {
                return ((bool)(this["CanConnectOnError"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CanDisconnectOnError {
            get {
                return ((bool)(this["CanDisconnectOnError"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsEnabled {
            get {
                return ((bool)(this["IsEnabled"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Galvorio")]
        public string DetectionOrganizationName {
            get {
                return ((string)(this["DetectionOrganizationName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan WifiDetectionDelay {
            get {
                return ((global::System.TimeSpan)(this["WifiDetectionDelay"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\r\n                    <ArrayOfInt xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n                        <int>108001</int>\r\n                        <int>108002</int>\r\n                        <int>108006</int>\r\n                    </ArrayOfInt>\r\n                ")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.Integers InvalidCredentialsErrorCodes {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.Integers)(this["InvalidCredentialsErrorCodes"]));
            }
        }
    }
}

#pragma warning restore 1591
