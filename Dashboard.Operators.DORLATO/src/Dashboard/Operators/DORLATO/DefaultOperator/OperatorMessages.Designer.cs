namespace DashBoard.Operators.DORLATO.DefaultOperator {
    
    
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

        public string PinModificationWarning {
            get {
                return PinModificationMessage;
            }
        }

        public string PinUnlockWarning {
            get {
                return PinUnlockMessage;
            }
        }
        public string PinActivateWarning {
            get {
                return string.Empty;
            }
        }
        public string PinDeactivateWarning {
            get {
                return string.Empty;
            }
        }
    }
}
