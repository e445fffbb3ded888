namespace DORLATO.Dashboard.Client.Properties {

    /// <summary>
    /// The client's application-scope settings (the exe config's applicationSettings); the defaults
    /// that the older Settings class held are kept where both name the same setting.
    /// </summary>
    internal sealed partial class GlobalSettings : global::System.Configuration.ApplicationSettingsBase {

        private static GlobalSettings defaultInstance = ((GlobalSettings)(Synchronized(new GlobalSettings())));

        public static GlobalSettings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Settings")]
        public string GenericSettingsFolder {
            get {
                return ((string)(this["GenericSettingsFolder"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int AnimationsFrameRate {
            get {
                return ((int)(this["AnimationsFrameRate"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfMobileAccessTechnologyChoice xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <MobileAccessTechnologyChoice>Automatic</MobileAccessTechnologyChoice>\r\n  <MobileAccessTechnologyChoice>GsmOnly</MobileAccessTechnologyChoice>\r\n  <MobileAccessTechnologyChoice>UmtsOnly</MobileAccessTechnologyChoice>\r\n</ArrayOfMobileAccessTechnologyChoice>")]
        public global::DORLATO.Dashboard.Client.BusinessEntities.Serialization.Collections.MobileAccessTechnologyChoices DefaultAccessTechnologiesChoices {
            get {
                return ((global::DORLATO.Dashboard.Client.BusinessEntities.Serialization.Collections.MobileAccessTechnologyChoices)(this["DefaultAccessTechnologiesChoices"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfMobileAccessTechnologyChoice xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <MobileAccessTechnologyChoice>Automatic</MobileAccessTechnologyChoice>\r\n  <MobileAccessTechnologyChoice>GsmOnly</MobileAccessTechnologyChoice>\r\n  <MobileAccessTechnologyChoice>UmtsOnly</MobileAccessTechnologyChoice>\r\n  <MobileAccessTechnologyChoice>LteOnly</MobileAccessTechnologyChoice>\r\n</ArrayOfMobileAccessTechnologyChoice>")]
        public global::DORLATO.Dashboard.Client.BusinessEntities.Serialization.Collections.MobileAccessTechnologyChoices LteAccessTechnologiesChoices {
            get {
                return ((global::DORLATO.Dashboard.Client.BusinessEntities.Serialization.Collections.MobileAccessTechnologyChoices)(this["LteAccessTechnologiesChoices"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Configuration")]
        public string AllUsersConfigurationPath {
            get {
                return ((string)(this["AllUsersConfigurationPath"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsBetaVersion {
            get {
                return ((bool)(this["IsBetaVersion"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Plugins.PluginsCompatibility SpecificPlugins {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Plugins.PluginsCompatibility)(this["SpecificPlugins"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Drivers")]
        public string DriversPath {
            get {
                return ((string)(this["DriversPath"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\"{0}\" AutoRun")]
        public string AppAutoRunFormat {
            get {
                return ((string)(this["AppAutoRunFormat"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Gestionnaire de connexion 3G+ DORLATO")]
        public string AppAutoRunName {
            get {
                return ((string)(this["AppAutoRunName"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AskWebTrotterWifiDeactivation {
            get {
                return ((bool)(this["AskWebTrotterWifiDeactivation"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan CaptivePortalQuickRefresh {
            get {
                return ((global::System.TimeSpan)(this["CaptivePortalQuickRefresh"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:00.5")]
        public global::System.TimeSpan ContextMenuQuickOpen {
            get {
                return ((global::System.TimeSpan)(this["ContextMenuQuickOpen"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("bupsfr")]
        public string DefaultAutomaticAccessPointName {
            get {
                return ((string)(this["DefaultAutomaticAccessPointName"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("websfr")]
        public string FallbackAccessPointName {
            get {
                return ((string)(this["FallbackAccessPointName"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Help.chm")]
        public string HelpFile {
            get {
                return ((string)(this["HelpFile"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("IgnoredExceptions")]
        public string IgnoredExceptionsFile {
            get {
                return ((string)(this["IgnoredExceptionsFile"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan MarkAsReadTimeout {
            get {
                return ((global::System.TimeSpan)(this["MarkAsReadTimeout"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int MaxExceptionsAfterResume {
            get {
                return ((int)(this["MaxExceptionsAfterResume"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int MobileConnectionTriesCount {
            get {
                return ((int)(this["MobileConnectionTriesCount"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan NetworkConnectionRefresh {
            get {
                return ((global::System.TimeSpan)(this["NetworkConnectionRefresh"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:10:00")]
        public global::System.TimeSpan NetworksSearchLifeTime {
            get {
                return ((global::System.TimeSpan)(this["NetworksSearchLifeTime"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:00.5")]
        public global::System.TimeSpan NotifyIconMouseHoverDelay {
            get {
                return ((global::System.TimeSpan)(this["NotifyIconMouseHoverDelay"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:04")]
        public global::System.TimeSpan ProfileDeletionRefresh {
            get {
                return ((global::System.TimeSpan)(this["ProfileDeletionRefresh"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan ProfileEditionRefresh {
            get {
                return ((global::System.TimeSpan)(this["ProfileEditionRefresh"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RTC")]
        public string Rtc {
            get {
                return ((string)(this["Rtc"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:05:00")]
        public global::System.TimeSpan ServiceLaunchRetryInterval {
            get {
                return ((global::System.TimeSpan)(this["ServiceLaunchRetryInterval"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan SettingsSaveQuickRefresh {
            get {
                return ((global::System.TimeSpan)(this["SettingsSaveQuickRefresh"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan SimulatedDeviceQuickRefresh {
            get {
                return ((global::System.TimeSpan)(this["SimulatedDeviceQuickRefresh"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:15")]
        public global::System.TimeSpan StartServicesAfterResume {
            get {
                return ((global::System.TimeSpan)(this["StartServicesAfterResume"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan WifiAccessWebTrotterCheckDelay {
            get {
                return ((global::System.TimeSpan)(this["WifiAccessWebTrotterCheckDelay"]));
            }
        }
    }
}
