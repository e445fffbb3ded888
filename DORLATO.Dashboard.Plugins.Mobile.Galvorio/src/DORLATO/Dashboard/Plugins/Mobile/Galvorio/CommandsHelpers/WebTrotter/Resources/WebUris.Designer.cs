#pragma warning disable 1591

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class WebUris : global::System.Configuration.ApplicationSettingsBase {
        
        public WebUris() {
        }
        
        private static WebUris defaultInstance = ((WebUris)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new global::DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources.WebUris())));
        
        public static WebUris Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/dialup/connection")]
        public string ConnectionSettings {
            get {
                return ((string)(this["ConnectionSettings"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/dialup/dial")]
        public string DialConnection {
            get {
                return ((string)(this["DialConnection"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/pin/operate")]
        public string PinOperation {
            get {
                return ((string)(this["PinOperation"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/device/information")]
        public string GetDeviceInformation {
            get {
                return ((string)(this["GetDeviceInformation"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/user/state-login")]
        public string GetLoginStatus {
            get {
                return ((string)(this["GetLoginStatus"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/monitoring/status")]
        public string GetMonitoringStatus {
            get {
                return ((string)(this["GetMonitoringStatus"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/pin/status")]
        public string GetPinStatus {
            get {
                return ((string)(this["GetPinStatus"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/user/login")]
        public string LogUserIn {
            get {
                return ((string)(this["LogUserIn"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/user/logout")]
        public string LogUserOut {
            get {
                return ((string)(this["LogUserOut"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/html/home.html")]
        public string ConfigurationPage {
            get {
                return ((string)(this["ConfigurationPage"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/monitoring/traffic-statistics")]
        public string TrafficStats {
            get {
                return ((string)(this["TrafficStats"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/dialup/profiles")]
        public string ConnectionProfiles {
            get {
                return ((string)(this["ConnectionProfiles"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/net/current-plmn")]
        public string GetCurrentPlmn {
            get {
                return ((string)(this["GetCurrentPlmn"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/net/csps_state")]
        public string GetRegistrationState {
            get {
                return ((string)(this["GetRegistrationState"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/net/plmn-list")]
        public string GetPlmnList {
            get {
                return ((string)(this["GetPlmnList"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/net/register")]
        public string Register {
            get {
                return ((string)(this["Register"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/net/network")]
        public string NetworkTechnologyPreference {
            get {
                return ((string)(this["NetworkTechnologyPreference"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/sms/send-sms-pdu")]
        public string SendSmsPdu {
            get {
                return ((string)(this["SendSmsPdu"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/sms/config")]
        public string SmsConfiguration {
            get {
                return ((string)(this["SmsConfiguration"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/sms/sms-count")]
        public string SmsStoragesCount {
            get {
                return ((string)(this["SmsStoragesCount"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/sms/sms-list")]
        public string SmsMessagesList {
            get {
                return ((string)(this["SmsMessagesList"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/sms/delete-sms")]
        public string DeleteSms {
            get {
                return ((string)(this["DeleteSms"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/sms/send-sms")]
        public string SendPlainTextSms {
            get {
                return ((string)(this["SendPlainTextSms"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/webserver/token")]
        public string WebServerToken {
            get {
                return ((string)(this["WebServerToken"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/wlan/basic-settings")]
        public string BasicWifi {
            get {
                return ((string)(this["BasicWifi"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/webserver/SesTokInfo")]
        public string WebServerSession {
            get {
                return ((string)(this["WebServerSession"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/api/dialup/mobile-dataswitch")]
        public string MobileDataSwitch {
            get {
                return ((string)(this["MobileDataSwitch"]));
            }
        }
    }
}

#pragma warning restore 1591
