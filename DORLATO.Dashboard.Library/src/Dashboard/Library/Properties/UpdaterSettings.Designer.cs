namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// Addresses and timings of the application, configuration and URL-decorator updaters. The server addresses are empty until the installation sets them.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class UpdaterSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static UpdaterSettings defaultInstance = ((UpdaterSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new UpdaterSettings())));
        
        public static UpdaterSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Identifier of this installation towards the update servers; when empty FallbackUpdaterId is used.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UpdaterId {
            get {
                return ((string)(this["UpdaterId"]));
            }
        }
        
        /// <summary>
        /// Identifier used when UpdaterId is empty.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DORLATO.Dashboard")]
        public string FallbackUpdaterId {
            get {
                return ((string)(this["FallbackUpdaterId"]));
            }
        }
        
        /// <summary>
        /// Address the application update request is posted to; empty: no check.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ApplicationUpdateUrl {
            get {
                return ((string)(this["ApplicationUpdateUrl"]));
            }
        }
        
        /// <summary>
        /// Address the remote configuration request is posted to; empty: no check.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ConfigurationUpdateUrl {
            get {
                return ((string)(this["ConfigurationUpdateUrl"]));
            }
        }
        
        /// <summary>
        /// Timers of the application updater.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\n<UpdateServiceTimers xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><AutoCheck>1.00:00:00</AutoCheck><PerUserMaximumShots>3</PerUserMaximumShots><PerUserIgnoreInterval>00:05:00</PerUserIgnoreInterval><GlobalIgnoreInterval>00:01:00</GlobalIgnoreInterval><StartDelay>00:02:00</StartDelay><TimerCancelled>01:00:00</TimerCancelled></UpdateServiceTimers>")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.UpdateServiceTimers ApplicationUpdater {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.UpdateServiceTimers)(this["ApplicationUpdater"]));
            }
        }
        
        /// <summary>
        /// Timers of the configuration updater.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\n<UpdateServiceTimers xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><AutoCheck>12:00:00</AutoCheck><PerUserMaximumShots>3</PerUserMaximumShots><PerUserIgnoreInterval>00:05:00</PerUserIgnoreInterval><GlobalIgnoreInterval>00:01:00</GlobalIgnoreInterval><StartDelay>00:01:00</StartDelay><TimerCancelled>01:00:00</TimerCancelled></UpdateServiceTimers>")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.UpdateServiceTimers ConfigurationUpdater {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.UpdateServiceTimers)(this["ConfigurationUpdater"]));
            }
        }
        
        /// <summary>
        /// Timers of the URL-decorator updater (it does not poll: it runs when an address is decorated).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\n<UpdateServiceTimers xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><AutoCheck>1.00:00:00</AutoCheck><PerUserMaximumShots>10</PerUserMaximumShots><PerUserIgnoreInterval>00:00:10</PerUserIgnoreInterval><GlobalIgnoreInterval>00:00:02</GlobalIgnoreInterval><StartDelay>00:00:00</StartDelay><TimerCancelled>00:10:00</TimerCancelled></UpdateServiceTimers>")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.UpdateServiceTimers UrlDecoratorUpdater {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.UpdateServiceTimers)(this["UrlDecoratorUpdater"]));
            }
        }
        
        /// <summary>
        /// How long an updater keeps a server answer for the same request.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:05:00")]
        public global::System.TimeSpan DefaultUpdaterCacheLifetime {
            get {
                return ((global::System.TimeSpan)(this["DefaultUpdaterCacheLifetime"]));
            }
        }
        
        /// <summary>
        /// How long the application updater keeps a server answer.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("01:00:00")]
        public global::System.TimeSpan ApplicationUpdaterCacheLifetime {
            get {
                return ((global::System.TimeSpan)(this["ApplicationUpdaterCacheLifetime"]));
            }
        }
        
        /// <summary>
        /// How long a decorated address is kept.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("01:00:00")]
        public global::System.TimeSpan UrlDecoratorCacheLifetime {
            get {
                return ((global::System.TimeSpan)(this["UrlDecoratorCacheLifetime"]));
            }
        }
        
        /// <summary>
        /// Update checks asked closer than this run once.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan UpdateQuickRefreshTimeWait {
            get {
                return ((global::System.TimeSpan)(this["UpdateQuickRefreshTimeWait"]));
            }
        }
        
        /// <summary>
        /// Download folder of the application updates, under the local user configuration folder.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Updates")]
        public string UpdaterAppDestPath {
            get {
                return ((string)(this["UpdaterAppDestPath"]));
            }
        }
        
        /// <summary>
        /// A failed update request or download is tried again without the proxy.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool RetryApplicationUpdateWithoutProxy {
            get {
                return ((bool)(this["RetryApplicationUpdateWithoutProxy"]));
            }
        }
        
        /// <summary>
        /// Only members of the administrators group check for application updates.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RestrictedToAdmins {
            get {
                return ((bool)(this["RestrictedToAdmins"]));
            }
        }
    }
}
