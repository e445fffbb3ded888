namespace DashBoard.Operators.DORLATO.DefaultOperator {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class OperatorAccountInfo : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IOperatorAccountInfo, global::DORLATO.Dashboard.Core.Interfaces.IOperatorAccountInfo {
        public OperatorAccountInfo() {
        }

        private static OperatorAccountInfo defaultInstance = ((OperatorAccountInfo)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorAccountInfo())));

        public static OperatorAccountInfo Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GroupHeader {
            get {
                return ((string)(this["GroupHeader"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GroupContent {
            get {
                return ((string)(this["GroupContent"]));
            }
        }
    }
}
