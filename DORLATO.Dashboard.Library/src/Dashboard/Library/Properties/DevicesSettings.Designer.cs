namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// Timings of the device detection, and the devices it keeps.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class DevicesSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static DevicesSettings defaultInstance = ((DevicesSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DevicesSettings())));
        
        public static DevicesSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Short wait grouping device change notifications.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan AvoidQuickRefreshSmall {
            get {
                return ((global::System.TimeSpan)(this["AvoidQuickRefreshSmall"]));
            }
        }
        
        /// <summary>
        /// Long wait grouping device change notifications.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan AvoidQuickRefreshLong {
            get {
                return ((global::System.TimeSpan)(this["AvoidQuickRefreshLong"]));
            }
        }
        
        /// <summary>
        /// The Plug and Play instance ids of the devices that the Dashboard manages (regular
        /// expressions, CompositeDevice.CorpInstancePatterns): by default each USB device.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <string>^USB\\VID_[0-9A-F]{4}&amp;PID_[0-9A-F]{4}\\</string>
</ArrayOfString>")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection CorpInstancePatterns {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["CorpInstancePatterns"]));
            }
        }
    }
}
