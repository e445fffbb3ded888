/*
 * Supplies SMS settings through ISmsConfiguration: a list of sender addresses, a request template
 * with its reply pattern, a country code and two SmsNumber values. Each property reads the
 * ApplicationSettingsBase indexer. The indexer takes the value from the application config file
 * when that file defines it, and otherwise parses the DefaultSettingValue text on the attribute.
 * All settings are application-scoped, so the class has getters only and writes nothing back.
 * Callers reach the values through the shared Default instance.
 */
namespace DashBoard.Operators.DORLATO.DORLATO {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class SmsConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.ISmsConfiguration {
        
        /// <summary>
        /// Built once when the type is initialised. Synchronized makes the base class lock around
        /// each settings read, so every thread can share this one instance.
        /// </summary>
        private static SmsConfig defaultInstance = ((SmsConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SmsConfig())));
        
        public static SmsConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// A StringCollection default is stored as serialized XML, and the indexer deserializes it
        /// on first read. This list has 11 entries, and a config-file override replaces the whole
        /// list rather than adding to it.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>952</string>\r\n  <string>955</string>\r\n  <string>7800</string>\r\n  <string>7801</string>\r\n  <string>7802</string>\r\n  <string>7803</string>\r\n  <string>1800</string>\r\n  <string>686</string>\r\n  <string>711</string>\r\n  <string>815</string>\r\n  <string>9442</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection ImportantSenders {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ImportantSenders"]));
            }
        }
        
        /// <summary>
        /// The {0} marks where a value goes if the text is used with string.Format. Any literal
        /// brace added here would then need doubling, or formatting throws FormatException.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ABCd84367 .netsfrv{0}")]
        public string ParrotMessage {
            get {
                return ((string)(this["ParrotMessage"]));
            }
        }
        
        /// <summary>
        /// This is an anchored regular expression: the whole reply must be the fixed prefix, one
        /// space, then a plus sign and digits, which group 1 captures. For the reply "ABCd904L
        /// +123", group 1 is "+123". "ABCd904L 123" fails because the plus is required.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("^ABCd904L (\\+\\d+)$")]
        public string ParrotAnswerPattern {
            get {
                return ((string)(this["ParrotAnswerPattern"]));
            }
        }
        
        /// <summary>
        /// Kept as a string setting, so it comes back exactly as written, with no numeric parsing.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("33")]
        public string InternationalCode {
            get {
                return ((string)(this["InternationalCode"]));
            }
        }
        
        /// <summary>
        /// The default has no XML declaration, so the leading line break and indentation before the
        /// root element are legal XML. Its Number, NumberType and NumberingPlan elements become the
        /// fields of the returned SmsNumber.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\r\n                    <SmsNumber xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n                        <Number>9445</Number>\r\n                        <NumberType>NetworkSpecific</NumberType>\r\n                        <NumberingPlan>Isdn</NumberingPlan>\r\n                    </SmsNumber>\r\n                ")]
        public global::DORLATO.DashBoard.Core.BusinessEntities.SmsNumber ParrotNumber {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.SmsNumber)(this["ParrotNumber"]));
            }
        }
        
        /// <summary>
        /// Same XML form as ParrotNumber, but NumberType is International. Its Number begins with
        /// the same digits as the InternationalCode default.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\r\n                    <SmsNumber xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n                        <Number>33600000000</Number>\r\n                        <NumberType>International</NumberType>\r\n                        <NumberingPlan>Isdn</NumberingPlan>\r\n                    </SmsNumber>\r\n                ")]
        public global::DORLATO.DashBoard.Core.BusinessEntities.SmsNumber CenterNumber {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.SmsNumber)(this["CenterNumber"]));
            }
        }
    }
}
