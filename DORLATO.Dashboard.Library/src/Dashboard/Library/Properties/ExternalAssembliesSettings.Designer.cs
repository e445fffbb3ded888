namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// Where the plug-ins and the operator configurations are looked for and how they are created.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class ExternalAssembliesSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static ExternalAssembliesSettings defaultInstance = ((ExternalAssembliesSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ExternalAssembliesSettings())));
        
        public static ExternalAssembliesSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Folder scanned for plug-in assemblies; a relative path is taken from the application folder.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Plugins")]
        public string PluginsPath {
            get {
                return ((string)(this["PluginsPath"]));
            }
        }
        
        /// <summary>
        /// File mask of the plug-in assemblies. It must match managed assemblies only: each match is read as an assembly name.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DORLATO.Dashboard.Plugins.*.dll")]
        public string PluginsFilter {
            get {
                return ((string)(this["PluginsFilter"]));
            }
        }
        
        /// <summary>
        /// Rescans asked in quick succession run once.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PluginsAvoidQuickRefresh {
            get {
                return ((bool)(this["PluginsAvoidQuickRefresh"]));
            }
        }
        
        /// <summary>
        /// True: only the types named by assembly-level ExportedPlugin attributes are created; false: every public type that implements IPlugin.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DiscoverElementsUsingCustomAttributes {
            get {
                return ((bool)(this["DiscoverElementsUsingCustomAttributes"]));
            }
        }
        
        /// <summary>
        /// Time given to the constructor of one plug-in.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan ElementCreationTimeout {
            get {
                return ((global::System.TimeSpan)(this["ElementCreationTimeout"]));
            }
        }
        
        /// <summary>
        /// Folder scanned for operator configurations; a relative path is taken from the application folder.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Operators")]
        public string OperatorsPath {
            get {
                return ((string)(this["OperatorsPath"]));
            }
        }
        
        /// <summary>
        /// File mask of the operator configuration assemblies.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Dashboard.Operators.*.dll")]
        public string OperatorsFilter {
            get {
                return ((string)(this["OperatorsFilter"]));
            }
        }
    }
}
