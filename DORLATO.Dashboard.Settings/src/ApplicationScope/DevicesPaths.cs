namespace DORLATO.Dashboard.Settings.ApplicationScope {
    
    
    /// <summary>
    /// Device paths and patterns that pick a plug-in or group device functions (read through
    /// Const.DevicesPaths).
    /// </summary>
    public sealed partial class DevicesPaths : global::System.Configuration.ApplicationSettingsBase {
        
        private static DevicesPaths defaultInstance = ((DevicesPaths)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DevicesPaths())));

        public static DevicesPaths Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Device path served by the ZTE MF626 helper; set by the deployment configuration.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string MF626 {
            get {
                return ((string)(this["MF626"]));
            }
        }

        /// <summary>
        /// Regular expressions matched against a device instance id; the first capture group of the
        /// first match groups the functions of one mixed device.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" />")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection MixedDevicesPatterns {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["MixedDevicesPatterns"]));
            }
        }

        /// <summary>
        /// Device paths already found to be WebTrotter devices, kept so they are not probed again.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection WebTrotter {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["WebTrotter"]));
            }
            set {
                this["WebTrotter"] = value;
            }
        }
    }
}
