namespace DORLATO.Dashboard.Core.Properties {
    
    
    /// <summary>
    /// Application-scope settings of the Core assembly: timeouts of the services, the thread-safe
    /// collections and the SIM commands, and a few constants of the business entities.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Refresh requests that follow each other closer than this are run as one.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan RefreshIntervalIgnore {
            get {
                return ((global::System.TimeSpan)(this["RefreshIntervalIgnore"]));
            }
        }
        
        /// <summary>
        /// How long a thread-safe collection waits for its lock.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan TSCollectionsLockTimeout {
            get {
                return ((global::System.TimeSpan)(this["TSCollectionsLockTimeout"]));
            }
        }
        
        /// <summary>
        /// How long a thread-safe collection waits for its lock on the UI thread.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan TSCollectionsLockInUITimeout {
            get {
                return ((global::System.TimeSpan)(this["TSCollectionsLockInUITimeout"]));
            }
        }
        
        /// <summary>
        /// Default time given to one SIM (AT) command to answer.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan SimCommandTimeout {
            get {
                return ((global::System.TimeSpan)(this["SimCommandTimeout"]));
            }
        }
        
        /// <summary>
        /// Local name of the XML-DSig element that signs a document.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Signature")]
        public string SignatureNodeName {
            get {
                return ((string)(this["SignatureNodeName"]));
            }
        }
        
        /// <summary>
        /// Text shown in place of a part of a multi-part SMS that has not arrived.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[...]")]
        public string IncompleteMsgPart {
            get {
                return ((string)(this["IncompleteMsgPart"]));
            }
        }
        
        /// <summary>
        /// BSSID prefixes of the operator's own boxes; none by default.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfBase64Binary xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public global::System.Collections.Generic.List<byte[]> CorporateBoxesMacs {
            get {
                return ((global::System.Collections.Generic.List<byte[]>)(this["CorporateBoxesMacs"]));
            }
        }
        
        /// <summary>
        /// Architecture of an installation platform that names none.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("X86")]
        public string DefaultArchitecture {
            get {
                return ((string)(this["DefaultArchitecture"]));
            }
        }
    }
}
