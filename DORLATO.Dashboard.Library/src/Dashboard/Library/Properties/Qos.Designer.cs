namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// Connection quality measurement and the mobile/Wi-Fi switch. No test server is set by default.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Qos : global::System.Configuration.ApplicationSettingsBase {
        
        private static Qos defaultInstance = ((Qos)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Qos())));
        
        public static Qos Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Servers measured, as absolute addresses.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public string[] Servers {
            get {
                return ((string[])(this["Servers"]));
            }
        }
        
        /// <summary>
        /// Page whose content proves the server is reached.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/test.txt")]
        public string ServerTestPage {
            get {
                return ((string)(this["ServerTestPage"]));
            }
        }
        
        /// <summary>
        /// Expected content of the test page.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("OK")]
        public string ServerTestContent {
            get {
                return ((string)(this["ServerTestContent"]));
            }
        }
        
        /// <summary>
        /// Page downloaded to measure the bandwidth.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/bandwidth.bin")]
        public string BandwidthTestPage {
            get {
                return ((string)(this["BandwidthTestPage"]));
            }
        }
        
        /// <summary>
        /// Time given to one measurement download.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:15")]
        public global::System.TimeSpan QosTimeout {
            get {
                return ((global::System.TimeSpan)(this["QosTimeout"]));
            }
        }
        
        /// <summary>
        /// Wait before the first switch check.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan StartDelay {
            get {
                return ((global::System.TimeSpan)(this["StartDelay"]));
            }
        }
        
        /// <summary>
        /// Interval of the switch checks.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan StartInterval {
            get {
                return ((global::System.TimeSpan)(this["StartInterval"]));
            }
        }
        
        /// <summary>
        /// Shortest interval between two switches.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan SwitchMinimalInterval {
            get {
                return ((global::System.TimeSpan)(this["SwitchMinimalInterval"]));
            }
        }
        
        /// <summary>
        /// Retry interval while a connection is not ready.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan SwitchNotReadyRetryInterval {
            get {
                return ((global::System.TimeSpan)(this["SwitchNotReadyRetryInterval"]));
            }
        }
        
        /// <summary>
        /// Retry interval after the user refused a switch.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:05:00")]
        public global::System.TimeSpan SwitchCanceledRetryInterval {
            get {
                return ((global::System.TimeSpan)(this["SwitchCanceledRetryInterval"]));
            }
        }
        
        /// <summary>
        /// Wait before measuring again after a failed measurement.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan RetryIntervalAfterFail {
            get {
                return ((global::System.TimeSpan)(this["RetryIntervalAfterFail"]));
            }
        }
    }
}
