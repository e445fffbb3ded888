namespace DORLATO.Dashboard.Client.Properties {

    /// <summary>
    /// The rules of the passwords the client asks for (PIN, PUK, settings password) and the PIN
    /// memory: whether a PIN may be remembered and the generic-settings file that keeps it.
    /// </summary>
    internal sealed partial class PasswordSettings : global::System.Configuration.ApplicationSettingsBase {

        private static PasswordSettings defaultInstance = ((PasswordSettings)(Synchronized(new PasswordSettings())));

        public static PasswordSettings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<PasswordRules xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <PasswordType>Password</PasswordType>\r\n  <MinLength>0</MinLength>\r\n  <MaxLength>0</MaxLength>\r\n  <InputType>All</InputType>\r\n</PasswordRules>")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.PasswordRules PasswordRules {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.PasswordRules)(this["PasswordRules"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<PasswordRules xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <PasswordType>Pin</PasswordType>\r\n  <MinLength>4</MinLength>\r\n  <MaxLength>8</MaxLength>\r\n  <InputType>Numeric</InputType>\r\n</PasswordRules>")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.PasswordRules PinRules {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.PasswordRules)(this["PinRules"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<PasswordRules xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <PasswordType>Puk</PasswordType>\r\n  <MinLength>8</MinLength>\r\n  <MaxLength>8</MaxLength>\r\n  <InputType>Numeric</InputType>\r\n</PasswordRules>")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.PasswordRules PukRules {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.PasswordRules)(this["PukRules"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CanRememberPin {
            get {
                return ((bool)(this["CanRememberPin"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PinCodes")]
        public string PinCodeFile {
            get {
                return ((string)(this["PinCodeFile"]));
            }
        }
    }
}
