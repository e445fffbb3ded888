/*
 * Supplies the PIN-related texts shown to the user through IOperatorMessages. Five of them are
 * application settings, read from the config file or from French defaults. PinDeactivateWarning,
 * PinActivateMessage and PinDeactivateMessage are fixed in code and cannot be configured. The
 * class is internal, so outside code sees it as IOperatorMessages, for instance through
 * OperatorConfig.Messages.
 */
namespace DashBoard.Operators.DORLATO.UnknownOperator {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class OperatorMessages : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IOperatorMessages {
        
        /// <summary>
        /// Single synchronized instance created at type initialisation and shared by every caller
        /// of Default.
        /// </summary>
        private static OperatorMessages defaultInstance = ((OperatorMessages)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorMessages())));
        
        public static OperatorMessages Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The value carries a Bold element and CRLF line breaks, with a blank line after the first
        /// sentence. Edits in the config file must keep these characters, because the getter
        /// returns the text exactly as stored.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<Bold>Important:</Bold> Vous venez de modifier le code PIN de votre Clé neufbox.\r\n\r\nPour pouvoir utiliser votre Clé en cas d'incident sur votre ligne Fixe, \r\nvous devez impérativement saisir ce nouveau code PIN sur votre neufbox \r\nen vous connectant sur l'interface d'administration de votre neufbox.")]
        public string PinModificationWarning {
            get {
                return ((string)(this["PinModificationWarning"]));
            }
        }
        
        /// <summary>
        /// Same layout as PinModificationWarning; only the verb of the first sentence differs.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<Bold>Important:</Bold> Vous venez de débloquer le code PIN de votre Clé neufbox.\r\n\r\nPour pouvoir utiliser votre Clé en cas d'incident sur votre ligne Fixe, \r\nvous devez impérativement saisir ce nouveau code PIN sur votre neufbox \r\nen vous connectant sur l'interface d'administration de votre neufbox.")]
        public string PinUnlockWarning {
            get {
                return ((string)(this["PinUnlockWarning"]));
            }
        }
        
        /// <summary>
        /// Same layout again, but unlike the two above it refers to the user's existing PIN rather
        /// than a new one.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<Bold>Important:</Bold> Vous venez d'activer le code PIN de votre Clé neufbox.\r\n\r\nPour pouvoir utiliser votre Clé en cas d'incident sur votre ligne Fixe, \r\nvous devez impérativement saisir votre code PIN sur votre neufbox \r\nen vous connectant sur l'interface d'administration de votre neufbox.")]
        public string PinActivateWarning {
            get {
                return ((string)(this["PinActivateWarning"]));
            }
        }
        
        /// <summary>
        /// Short confirmation with no markup or line breaks.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Le code PIN a été modifié.")]
        public string PinModificationMessage {
            get {
                return ((string)(this["PinModificationMessage"]));
            }
        }
        
        /// <summary>
        /// Its default text is identical to that of PinModificationMessage.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Le code PIN a été modifié.")]
        public string PinUnlockMessage {
            get {
                return ((string)(this["PinUnlockMessage"]));
            }
        }
        
        /// <summary>
        /// Not a setting: the value is fixed in code, so a config-file entry with this name has no
        /// effect.
        /// </summary>
        public string PinDeactivateWarning {
            get {
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Also fixed in code, like PinDeactivateWarning and PinDeactivateMessage.
        /// </summary>
        public string PinActivateMessage {
            get {
                return string.Empty;
            }
        }
        
        public string PinDeactivateMessage {
            get {
                return string.Empty;
            }
        }
    }
}
