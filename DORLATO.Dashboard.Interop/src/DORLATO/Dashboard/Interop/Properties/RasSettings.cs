/*
 * RAS connection settings, read-only from the application configuration through one synchronized
 * shared instance: three boolean switches and a list of error codes.
 */
namespace DORLATO.Dashboard.Interop.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class RasSettings : global::System.Configuration.ApplicationSettingsBase {
        public RasSettings() {
        }
        private static RasSettings defaultInstance = ((RasSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new RasSettings())));
        
        public static RasSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CanConnectOnError {
            get {
                return ((bool)(this["CanConnectOnError"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CanDisconnectOnError {
            get {
                return ((bool)(this["CanDisconnectOnError"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CreateAdapterEveryTime {
            get {
                return ((bool)(this["CreateAdapterEveryTime"]));
            }
        }
        
        /// <summary>
        /// RAS errors after which the connection entry is written anew: 633 (device in use or not
        /// configured), 692 (hardware failure of the port or device), 797 (device not found).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfUnsignedInt xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <unsignedInt>633</unsignedInt>\r\n  <unsignedInt>692</unsignedInt>\r\n  <unsignedInt>797</unsignedInt>\r\n</ArrayOfUnsignedInt>")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.UnsignedIntegers CreateAdapterOnError {
            get {
                // The indexer returns the cached deserialized object, so changes made to the
                // returned list are seen by every later reader.
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.UnsignedIntegers)(this["CreateAdapterOnError"]));
            }
        }
    }
}
