namespace DORLATO.Dashboard.Plugins.Vpn.Forti.Properties {
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class LaunchSettings : global::System.Configuration.ApplicationSettingsBase, IVpnLaunchSettings {
        #region Constructors 

        public LaunchSettings() {
        }

        #endregion Constructors 

        #region Fields (1) 

        private static LaunchSettings defaultInstance = ((LaunchSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new LaunchSettings())));

        #endregion Fields 

        #region Properties (21) 

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Vpn\\FortiSslClientProfile\\FortiSslClient")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ProfileName {
            get {
                return ((string)(this["ProfileName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FortiClient\\FortiSSLVPNclient.exe")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ConsoleClient {
            get {
                return ((string)(this["ConsoleClient"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities.ProcessExitInfo ConsoleConnectionExitInfo {
            get {
                return ((global::DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities.ProcessExitInfo)(this["ConsoleConnectionExitInfo"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FortiClient\\FortiClient.exe")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InteractiveClient {
            get {
                return ((string)(this["InteractiveClient"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities.ProcessExitInfo InteractiveConnectionExitInfo {
            get {
                return ((global::DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities.ProcessExitInfo)(this["InteractiveConnectionExitInfo"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("disconnect")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DisconnectionArguments {
            get {
                return ((string)(this["DisconnectionArguments"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<PasswordRules xmlns:xsi=\"http://www.w3" +
            ".org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <Pas" +
            "swordType>Password</PasswordType>\r\n  <MinLength>1</MinLength>\r\n  <MaxLength>0</Ma" +
            "xLength>\r\n  <InputType>All</InputType>\r\n</PasswordRules>")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.PasswordRules PasswordRules {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.PasswordRules)(this["PasswordRules"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FortiCredentials")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string CredentialsFile {
            get {
                return ((string)(this["CredentialsFile"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Fortinet")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string RootDirectory {
            get {
                return ((string)(this["RootDirectory"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("connect -h {0} -c {1}")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ConsoleConnectionArgumentsUsingCertificate {
            get {
                return ((string)(this["ConsoleConnectionArgumentsUsingCertificate"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("connect -s {0}")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ConsoleConnectionArgumentsUsingSettingsName {
            get {
                return ((string)(this["ConsoleConnectionArgumentsUsingSettingsName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(" -i")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ConsoleIgnoreCertificateWarning {
            get {
                return ((string)(this["ConsoleIgnoreCertificateWarning"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("connect -h {0} -u {1}:{2} ")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ConsoleConnectionArgumentsUsingPassword {
            get {
                return ((string)(this["ConsoleConnectionArgumentsUsingPassword"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool CanRememberCredentials {
            get {
                return ((bool)(this["CanRememberCredentials"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool CanRememberPassword {
            get {
                return ((bool)(this["CanRememberPassword"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ShouldRememberUsername {
            get {
                return ((bool)(this["ShouldRememberUsername"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LiveRealmUrl {
            get {
                return ((string)(this["LiveRealmUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LiveRealmPostData {
            get {
                return ((string)(this["LiveRealmPostData"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LiveRealmCaptureRegex {
            get {
                return ((string)(this["LiveRealmCaptureRegex"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LiveRealmFallback {
            get {
                return ((string)(this["LiveRealmFallback"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ProcessExitInfo xmlns:xsi=\"http://www.w3" +
            ".org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <Wa" +
            "itForExit>false</WaitForExit>\r\n  <KillIfNoReturn>false</KillIfNoReturn>\r\n  <Delay" +
            "IfNoWait>00:00:02</DelayIfNoWait>\r\n  <SuccessCode>0</SuccessCode>\r\n  <AlreadySucc" +
            "essCode>0</AlreadySuccessCode>\r\n</ProcessExitInfo>")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities.ProcessExitInfo ConsoleDisconnectionExitInfo {
            get {
                return ((global::DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities.ProcessExitInfo)(this["ConsoleDisconnectionExitInfo"]));
            }
        }

        #endregion Properties 

        #region Properties (1) 

        public static LaunchSettings Default {
            get {
                return defaultInstance;
            }
        }

        #endregion Properties 
    }
}
