namespace DORLATO.Dashboard.Client.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class AutoSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static AutoSettings defaultInstance = ((AutoSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AutoSettings())));

        public static AutoSettings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectWifiOnMobileConnection {
            get {
                return ((bool)(this["DisconnectWifiOnMobileConnection"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectWifiOnLanConnection {
            get {
                return ((bool)(this["DisconnectWifiOnLanConnection"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectWifiOnVpnLost {
            get {
                return ((bool)(this["DisconnectWifiOnVpnLost"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectWifiOnVpnDisconnected {
            get {
                return ((bool)(this["DisconnectWifiOnVpnDisconnected"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectWifiOnVpnCanceled {
            get {
                return ((bool)(this["DisconnectWifiOnVpnCanceled"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectWifiOnVpnFailed {
            get {
                return ((bool)(this["DisconnectWifiOnVpnFailed"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectMobileOnWifiConnection {
            get {
                return ((bool)(this["DisconnectMobileOnWifiConnection"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectMobileOnWifiWTDisconnection {
            get {
                return ((bool)(this["DisconnectMobileOnWifiWTDisconnection"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectMobileOnLanConnection {
            get {
                return ((bool)(this["DisconnectMobileOnLanConnection"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectMobileOnVpnLost {
            get {
                return ((bool)(this["DisconnectMobileOnVpnLost"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectMobileOnVpnDisconnected {
            get {
                return ((bool)(this["DisconnectMobileOnVpnDisconnected"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectMobileOnVpnCanceled {
            get {
                return ((bool)(this["DisconnectMobileOnVpnCanceled"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisconnectMobileOnVpnFailed {
            get {
                return ((bool)(this["DisconnectMobileOnVpnFailed"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DenyConnectWifiWhenLanConnected {
            get {
                return ((bool)(this["DenyConnectWifiWhenLanConnected"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DenyConnectMobileWhenLanConnected {
            get {
                return ((bool)(this["DenyConnectMobileWhenLanConnected"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SkipWTDisconnectionOnMobileConnection {
            get {
                return ((bool)(this["SkipWTDisconnectionOnMobileConnection"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SkipWTDisconnectionOnLanConnection {
            get {
                return ((bool)(this["SkipWTDisconnectionOnLanConnection"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SkipWTDisconnectionOnVpnLost {
            get {
                return ((bool)(this["SkipWTDisconnectionOnVpnLost"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SkipWTDisconnectionOnVpnDisconnected {
            get {
                return ((bool)(this["SkipWTDisconnectionOnVpnDisconnected"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SkipWTDisconnectionOnVpnCanceled {
            get {
                return ((bool)(this["SkipWTDisconnectionOnVpnCanceled"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SkipWTDisconnectionOnVpnFailed {
            get {
                return ((bool)(this["SkipWTDisconnectionOnVpnFailed"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan DisconnectWaitTimeOnVpnLost {
            get {
                return ((global::System.TimeSpan)(this["DisconnectWaitTimeOnVpnLost"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan DisconnectWaitTimeOnVpnDisconnected {
            get {
                return ((global::System.TimeSpan)(this["DisconnectWaitTimeOnVpnDisconnected"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan DisconnectWaitTimeOnVpnUnsuccessful {
            get {
                return ((global::System.TimeSpan)(this["DisconnectWaitTimeOnVpnUnsuccessful"]));
            }
        }
    }
}
