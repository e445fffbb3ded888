namespace DORLATO.Dashboard.Plugins.Mobile.Gobi1K.Properties
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class GlobalSettings : System.Configuration.ApplicationSettingsBase
    {
        public GlobalSettings()
        : base()
        {
            return;
        }

        private static GlobalSettings defaultInstance = ((GlobalSettings) (System.Configuration.ApplicationSettingsBase.Synchronized(new GlobalSettings())));
        public static GlobalSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [System.Configuration.ApplicationScopedSettingAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsEnabled
        {
            get
            {
                return ((bool) (this[IntegrityChecks.GetString(542669242)]));
            }
        }
    }
}
