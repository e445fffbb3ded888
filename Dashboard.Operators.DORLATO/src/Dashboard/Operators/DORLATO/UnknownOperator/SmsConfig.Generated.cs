/*
 * Provides the SMS settings that the UnknownOperator configuration returns as ISmsConfiguration.
 * Each getter casts the ApplicationSettingsBase indexer result to its declared type. A config-file
 * value that deserializes to another type therefore raises InvalidCastException when that property
 * is read, not at startup. The class has no setters, so the application config file is the only
 * place to change a value.
 */
namespace DashBoard.Operators.DORLATO.UnknownOperator {
    
    
    /// <summary>
    /// Same shape as the SMS settings in the DORLATO namespace; this one is what the
    /// UnknownOperator OperatorConfig returns. Values come from the config file or the defaults
    /// below, and none can be set at runtime.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class SmsConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.ISmsConfiguration {
        
        /// <summary>
        /// The static initialiser runs once for the type. Synchronized makes the base class lock
        /// during property access, so threads may share the instance.
        /// </summary>
        private static SmsConfig defaultInstance = ((SmsConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SmsConfig())));
        
        public static SmsConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The XML declaration must remain the first characters of this value. This list has 10
        /// senders and lacks the 9442 entry present in the DORLATO copy. The collection returned is
        /// shared, so changing it affects every reader.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>952</string>\r\n  <string>955</string>\r\n  <string>7800</string>\r\n  <string>7801</string>\r\n  <string>7802</string>\r\n  <string>7803</string>\r\n  <string>1800</string>\r\n  <string>686</string>\r\n  <string>711</string>\r\n  <string>815</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection ImportantSenders {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ImportantSenders"]));
            }
        }
        
        /// <summary>
        /// The {0} slot takes one argument when the text is used with string.Format. Adding a {1}
        /// placeholder would throw FormatException if only one argument is supplied.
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
        /// Matches only a full reply: prefix, one space, plus sign, digits, then the end. For
        /// "ABCd904L +4711", the first group holds "+4711". "ABCd904L +47 11" does not match,
        /// because the space breaks the digit run before the end anchor.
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
        /// String setting, returned unparsed.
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
        /// XML with no declaration, so whitespace before the root element is permitted. The three
        /// child elements fill Number, NumberType and NumberingPlan. NetworkSpecific here contrasts
        /// with International in CenterNumber.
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
        /// Number holds digits only, without a plus sign. NumberType International is carried as a
        /// separate field beside it.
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
