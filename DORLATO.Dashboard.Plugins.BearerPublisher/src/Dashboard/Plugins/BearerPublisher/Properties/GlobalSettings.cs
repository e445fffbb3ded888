namespace DORLATO.Dashboard.Plugins.BearerPublisher.Properties
{
    using System.Configuration;

    /// <summary>
    /// Represents the application settings for <see cref="DORLATO.Dashboard.Plugins.BearerPublisher.BearerPublisherPlugin"/>.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class GlobalSettings : global::System.Configuration.ApplicationSettingsBase
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="GlobalSettings"/> class.
        /// </summary>
        public GlobalSettings()
        {

        }

        #endregion

        #region Public Members

        /// <summary>
        /// The synchronized wrapper lets the shared instance be read from several threads.
        /// </summary>
        private static GlobalSettings defaultInstance = ((GlobalSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new GlobalSettings())));

        /// <summary>
        /// Gets the singleton instance of the <see cref="GlobalSettings"/> class.
        /// </summary>
        public static GlobalSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Controls whether the plugin is enabled or not.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsEnabled
        {
            get
            {
                // Application-scoped, so it is read-only at run time. It is "True" when the
                // configuration does not set it.
                return ((bool)(this["IsEnabled"]));
            }
        }

        #endregion
    }
}
