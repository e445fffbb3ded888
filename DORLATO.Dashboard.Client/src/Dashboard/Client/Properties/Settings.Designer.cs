namespace DORLATO.DashBoard.Client.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("websfr")]
        public string AccessPointName {
            get {
                return ((string)(this["AccessPointName"]));
            }
            set {
                this["AccessPointName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan ProfileEditionRefresh {
            get {
                return ((global::System.TimeSpan)(this["ProfileEditionRefresh"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:04")]
        public global::System.TimeSpan ProfileDeletionRefresh {
            get {
                return ((global::System.TimeSpan)(this["ProfileDeletionRefresh"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan NetworkConnectionRefresh {
            get {
                return ((global::System.TimeSpan)(this["NetworkConnectionRefresh"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SemiAutomatic")]
        public global::DORLATO.DashBoard.Core.BusinessEntities.SwitcherMode ConnectionSwitcherMode {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.SwitcherMode)(this["ConnectionSwitcherMode"]));
            }
            set {
                this["ConnectionSwitcherMode"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan MarkAsReadTimeout {
            get {
                return ((global::System.TimeSpan)(this["MarkAsReadTimeout"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseDorlatoServiceProxy {
            get {
                return ((bool)(this["UseDorlatoServiceProxy"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:15")]
        public global::System.TimeSpan PopupTimeout {
            get {
                return ((global::System.TimeSpan)(this["PopupTimeout"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan UpdaterStartDelay {
            get {
                return ((global::System.TimeSpan)(this["UpdaterStartDelay"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SimulatedModemDescription {
            get {
                return ((string)(this["SimulatedModemDescription"]));
            }
            set {
                this["SimulatedModemDescription"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SimulatedInteractivePort {
            get {
                return ((string)(this["SimulatedInteractivePort"]));
            }
            set {
                this["SimulatedInteractivePort"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsSimulatedDevice {
            get {
                return ((bool)(this["IsSimulatedDevice"]));
            }
            set {
                this["IsSimulatedDevice"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Gestionnaire de connexion 3G+ DORLATO")]
        public string AppAutoRunName {
            get {
                return ((string)(this["AppAutoRunName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Drivers")]
        public string DriversPath {
            get {
                return ((string)(this["DriversPath"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:03")]
        public global::System.TimeSpan LinkClickIgnoreTimeout {
            get {
                return ((global::System.TimeSpan)(this["LinkClickIgnoreTimeout"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SendReports {
            get {
                return ((bool)(this["SendReports"]));
            }
            set {
                this["SendReports"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:20")]
        public global::System.TimeSpan ExceptionsDuration {
            get {
                return ((global::System.TimeSpan)(this["ExceptionsDuration"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6")]
        public int MaxExceptions {
            get {
                return ((int)(this["MaxExceptions"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:03:00")]
        public global::System.TimeSpan SilentRestartDurationAfterResume {
            get {
                return ((global::System.TimeSpan)(this["SilentRestartDurationAfterResume"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:15")]
        public global::System.TimeSpan StartServicesAfterResume {
            get {
                return ((global::System.TimeSpan)(this["StartServicesAfterResume"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int MaxExceptionsAfterResume {
            get {
                return ((int)(this["MaxExceptionsAfterResume"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Help.chm")]
        public string HelpFile {
            get {
                return ((string)(this["HelpFile"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan PopupLockWait {
            get {
                return ((global::System.TimeSpan)(this["PopupLockWait"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:05:00")]
        public global::System.TimeSpan ServiceLaunchRetryInterval {
            get {
                return ((global::System.TimeSpan)(this["ServiceLaunchRetryInterval"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AccessPointNameBackup {
            get {
                return ((string)(this["AccessPointNameBackup"]));
            }
            set {
                this["AccessPointNameBackup"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("websfr")]
        public string FallbackAccessPointName {
            get {
                return ((string)(this["FallbackAccessPointName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("bupsfr")]
        public string DefaultAutomaticAccessPointName {
            get {
                return ((string)(this["DefaultAutomaticAccessPointName"]));
            }
            set {
                this["DefaultAutomaticAccessPointName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Nullable<bool> BupSelectionAnswer {
            get {
                return ((global::System.Nullable<bool>)(this["BupSelectionAnswer"]));
            }
            set {
                this["BupSelectionAnswer"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ThreeGFavorite")]
        public global::DORLATO.DashBoard.Core.BusinessEntities.AccessTechnologyChoice AccessTechnologyChoice {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.AccessTechnologyChoice)(this["AccessTechnologyChoice"]));
            }
            set {
                this["AccessTechnologyChoice"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoUpdate {
            get {
                return ((bool)(this["AutoUpdate"]));
            }
            set {
                this["AutoUpdate"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowsAbroadConnections {
            get {
                return ((bool)(this["AllowsAbroadConnections"]));
            }
            set {
                this["AllowsAbroadConnections"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::DORLATO.DashBoard.Core.BusinessEntities.LaunchArgs UpdaterInfo {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.LaunchArgs)(this["UpdaterInfo"]));
            }
            set {
                this["UpdaterInfo"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:10:00")]
        public global::System.TimeSpan NetworksSearchLifeTime {
            get {
                return ((global::System.TimeSpan)(this["NetworksSearchLifeTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AllowsTransparency {
            get {
                return ((bool)(this["AllowsTransparency"]));
            }
            set {
                this["AllowsTransparency"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoSaveDrafts {
            get {
                return ((bool)(this["AutoSaveDrafts"]));
            }
            set {
                this["AutoSaveDrafts"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("unknown")]
        public string LatestOperator {
            get {
                return ((string)(this["LatestOperator"]));
            }
            set {
                this["LatestOperator"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ApnRollbackIsSilent {
            get {
                return ((bool)(this["ApnRollbackIsSilent"]));
            }
            set {
                this["ApnRollbackIsSilent"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ApnUserId {
            get {
                return ((string)(this["ApnUserId"]));
            }
            set {
                this["ApnUserId"] = value;
            }
        }
    }
}
