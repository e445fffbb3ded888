/*
 * Provides the assistance page's system tools as a read-only, application-scoped ApplicationLink
 * array, loaded from configuration through the one shared, synchronized Default instance.
 */
namespace DORLATO.Dashboard.Settings.ApplicationScope {
    
    
    /// <summary>
    /// Tools offered on the assistance page.
    /// </summary>
    public sealed partial class ToolsSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static ToolsSettings defaultInstance = ((ToolsSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ToolsSettings())));

        public static ToolsSettings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// System tools listed after the dashboard folder; none unless the configuration names some.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfApplicationLink xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" />")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.ApplicationLink[] Assistance {
            // The empty ArrayOfApplicationLink default deserializes to a zero-length array rather
            // than null, so callers can enumerate it without a check. Configured entries must use
            // that same root element.
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.ApplicationLink[])(this["Assistance"]));
            }
        }
    }
}
