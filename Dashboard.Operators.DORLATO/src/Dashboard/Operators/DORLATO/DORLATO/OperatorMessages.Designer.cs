namespace DashBoard.Operators.DORLATO.DORLATO {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class OperatorMessages : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IOperatorMessages {
        
        public OperatorMessages() {
        }
        
        private static OperatorMessages defaultInstance = ((OperatorMessages)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorMessages())));

        public static OperatorMessages Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<Bold>Important:</Bold> Vous venez de modifier le code PIN de votre Clé neufbox.\r\n" +
            "\r\nPour pouvoir utiliser votre Clé en cas d\'incident sur votre ligne Fixe, \r\nvous deve" +
            "z impérativement saisir ce nouveau code PIN sur votre neufbox \r\nen vous connectant " +
            "sur l\'interface d\'administration de votre neufbox.")]
        public string PinModificationWarning {
            get {
                return ((string)(this["PinModificationWarning"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<Bold>Important:</Bold> Vous venez de débloquer le code PIN de votre Clé neufbo" +
            "x.\r\n\r\nPour pouvoir utiliser votre Clé en cas d\'incident sur votre ligne Fixe, \r\nvou" +
            "s devez impérativement saisir ce nouveau code PIN sur votre neufbox \r\nen vous connec" +
            "tant sur l\'interface d\'administration de votre neufbox.")]
        public string PinUnlockWarning {
            get {
                return ((string)(this["PinUnlockWarning"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<Bold>Important:</Bold> Vous venez d\'activer le code PIN de votre Clé neufbox.\r" +
            "\n\r\nPour pouvoir utiliser votre Clé en cas d\'incident sur votre ligne Fixe, \r\nvous d" +
            "evez impérativement saisir votre code PIN sur votre neufbox \r\nen vous connectant sur" +
            " l\'interface d\'administration de votre neufbox.")]
        public string PinActivateWarning {
            get {
                return ((string)(this["PinActivateWarning"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Le code PIN a été modifié.")]
        public string PinModificationMessage {
            get {
                return ((string)(this["PinModificationMessage"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Le code PIN a été modifié.")]
        public string PinUnlockMessage {
            get {
                return ((string)(this["PinUnlockMessage"]));
            }
        }

        public string PinDeactivateWarning {
            get {
                return string.Empty;
            }
        }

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
