namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Library.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wi-Fi adapter statistics
        /// </summary>
        internal static string AdapterStatsHelperName {
            get {
                return ResourceManager.GetString("AdapterStatsHelperName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advertisements updater
        /// </summary>
        internal static string AdsUpdaterServiceName {
            get {
                return ResourceManager.GetString("AdsUpdaterServiceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application updater
        /// </summary>
        internal static string AppUpdaterName {
            get {
                return ResourceManager.GetString("AppUpdaterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: the quick refresh check does not apply, the update check runs now.
        /// </summary>
        internal static string QuickCheckIsNotEnabled {
            get {
                return ResourceManager.GetString("QuickCheckIsNotEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device is installed.
        /// </summary>
        internal static string InstallationSucceeded {
            get {
                return ResourceManager.GetString("InstallationSucceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The refresh is deferred: the access is limited (roaming or user rights).
        /// </summary>
        internal static string RefreshDeferredBecauseOfLimitedAccess {
            get {
                return ResourceManager.GetString("RefreshDeferredBecauseOfLimitedAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wi-Fi configuration service
        /// </summary>
        internal static string WifiConfigurationService {
            get {
                return ResourceManager.GetString("WifiConfigurationService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows Update service
        /// </summary>
        internal static string WindowsUpdateService {
            get {
                return ResourceManager.GetString("WindowsUpdateService", resourceCulture);
            }
        }
    }
}
