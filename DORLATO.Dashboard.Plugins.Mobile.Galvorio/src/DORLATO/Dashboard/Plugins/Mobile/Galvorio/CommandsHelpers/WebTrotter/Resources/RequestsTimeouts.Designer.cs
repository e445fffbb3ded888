#pragma warning disable 1591
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources {
    /// <summary>
    /// How long each kind of request to the router may take.
    /// </summary>
    internal sealed partial class RequestsTimeouts : global::System.Configuration.ApplicationSettingsBase {
        private static RequestsTimeouts defaultInstance = ((RequestsTimeouts)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new RequestsTimeouts())));
        public static RequestsTimeouts Default {
            get {
                return defaultInstance;
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan DefaultRequest {
            get {
                return ((global::System.TimeSpan)(this["DefaultRequest"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:02:00")]
        public global::System.TimeSpan PlmnList {
            get {
                return ((global::System.TimeSpan)(this["PlmnList"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan Register {
            get {
                return ((global::System.TimeSpan)(this["Register"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan SendSms {
            get {
                return ((global::System.TimeSpan)(this["SendSms"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:15")]
        public global::System.TimeSpan DeleteSms {
            get {
                return ((global::System.TimeSpan)(this["DeleteSms"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan SmsMessagesList {
            get {
                return ((global::System.TimeSpan)(this["SmsMessagesList"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan SetNetworkTechnologyPreference {
            get {
                return ((global::System.TimeSpan)(this["SetNetworkTechnologyPreference"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan WifiInfo {
            get {
                return ((global::System.TimeSpan)(this["WifiInfo"]));
            }
        }
    }
}
#pragma warning restore 1591
