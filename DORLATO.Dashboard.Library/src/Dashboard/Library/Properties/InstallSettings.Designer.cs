namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// Driver installation settings.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class InstallSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static InstallSettings defaultInstance = ((InstallSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new InstallSettings())));
        
        public static InstallSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Name of the installation script of a platform.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Installation.xml")]
        public string ConfigurationFileName {
            get {
                return ((string)(this["ConfigurationFileName"]));
            }
        }
        
        /// <summary>
        /// File of the devices whose drivers were installed.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("InstalledDevices")]
        public string FileName {
            get {
                return ((string)(this["FileName"]));
            }
        }
        
        /// <summary>
        /// Longest wait for a driver installation.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:10:00")]
        public global::System.TimeSpan DefaultInstallationTimeout {
            get {
                return ((global::System.TimeSpan)(this["DefaultInstallationTimeout"]));
            }
        }
        
        /// <summary>
        /// Wait after which a silent installation is given up.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan BreakInstallationTimeout {
            get {
                return ((global::System.TimeSpan)(this["BreakInstallationTimeout"]));
            }
        }
    }
}
