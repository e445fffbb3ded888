#pragma warning disable 1591
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources {
    /// <summary>
    /// Cache key and lifetime of each answer of the router that is kept.
    /// </summary>
    internal sealed partial class CacheSettings : global::System.Configuration.ApplicationSettingsBase {
        private static CacheSettings defaultInstance = ((CacheSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new CacheSettings())));
        public static CacheSettings Default {
            get {
                return defaultInstance;
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PinStatus")]
        public string PinStatusId {
            get {
                return ((string)(this["PinStatusId"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan PinStatusDuration {
            get {
                return ((global::System.TimeSpan)(this["PinStatusDuration"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DeviceInfo")]
        public string DeviceInfoId {
            get {
                return ((string)(this["DeviceInfoId"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:10:00")]
        public global::System.TimeSpan DeviceInfoDuration {
            get {
                return ((global::System.TimeSpan)(this["DeviceInfoDuration"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CurrentPlmn")]
        public string CurrentPlmnId {
            get {
                return ((string)(this["CurrentPlmnId"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan CurrentPlmnDuration {
            get {
                return ((global::System.TimeSpan)(this["CurrentPlmnDuration"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RegistrationState")]
        public string RegistrationStateId {
            get {
                return ((string)(this["RegistrationStateId"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan RegistrationStateDuration {
            get {
                return ((global::System.TimeSpan)(this["RegistrationStateDuration"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("GetPlmnList")]
        public string GetPlmnListId {
            get {
                return ((string)(this["GetPlmnListId"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan GetPlmnListDuration {
            get {
                return ((global::System.TimeSpan)(this["GetPlmnListDuration"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NetworkTechnologiePreference")]
        public string NetworkTechnologiePreferenceId {
            get {
                return ((string)(this["NetworkTechnologiePreferenceId"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan NetworkTechnologiePreferenceDuration {
            get {
                return ((global::System.TimeSpan)(this["NetworkTechnologiePreferenceDuration"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SmsConfiguration")]
        public string SmsConfigurationId {
            get {
                return ((string)(this["SmsConfigurationId"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:10:00")]
        public global::System.TimeSpan SmsConfigurationDuration {
            get {
                return ((global::System.TimeSpan)(this["SmsConfigurationDuration"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SmsStoragesCount")]
        public string SmsStoragesCountId {
            get {
                return ((string)(this["SmsStoragesCountId"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan SmsStoragesCountDuration {
            get {
                return ((global::System.TimeSpan)(this["SmsStoragesCountDuration"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MonitoringStatus")]
        public string MonitoringStatusId {
            get {
                return ((string)(this["MonitoringStatusId"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan MonitoringStatusShortDuration {
            get {
                return ((global::System.TimeSpan)(this["MonitoringStatusShortDuration"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan MonitoringStatusLongDuration {
            get {
                return ((global::System.TimeSpan)(this["MonitoringStatusLongDuration"]));
            }
        }
    }
}
#pragma warning restore 1591
