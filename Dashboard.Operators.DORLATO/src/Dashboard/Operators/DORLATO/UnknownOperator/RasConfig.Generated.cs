/*
 * Supplies the RAS connection settings through IRasConfiguration: the name the connection is shown
 * under, the number to dial and a list of access point names. All three are application-scoped and
 * read from the config file or the attribute defaults. OperatorConfig.RasConfiguration hands out
 * the shared Default instance.
 */
namespace DashBoard.Operators.DORLATO.UnknownOperator {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class RasConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IRasConfiguration {
        
        private static RasConfig defaultInstance = ((RasConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new RasConfig())));
        
        public static RasConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DORLATO 3G+")]
        public string ConnectivityName {
            get {
                return ((string)(this["ConnectivityName"]));
            }
        }
        
        /// <summary>
        /// Kept as text because it contains * and # characters, and returned exactly as stored.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("*99***1#")]
        public string DialNumber {
            get {
                return ((string)(this["DialNumber"]));
            }
        }
        
        /// <summary>
        /// The XML default has a declaration and deserializes into a StringCollection of four APN
        /// strings. An override replaces the whole list.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>websfr</string>\r\n  <string>slsfr</string>\r\n  <string>bupsfr</string>\r\n  <string>internetneuf</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection KnownApns {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["KnownApns"]));
            }
        }
    }
}
