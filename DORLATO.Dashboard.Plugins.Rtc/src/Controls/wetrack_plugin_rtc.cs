namespace DORLATO.Dashboard.Plugins.Rtc.Controls {
    public partial class FullViewRtcControl : RtcControl {
        public FullViewRtcControl() {
            InitializeComponent();
        }
    }
    public partial class LightViewRtcControl : RtcControl {
        public LightViewRtcControl() {
            InitializeComponent();
        }
    }
}
namespace DORLATO.Dashboard.Plugins.Rtc.Plugins {
    public class FullViewRtcPlugin : RtcPlugin {
        public FullViewRtcPlugin() {
            base.GroupName = DORLATO.Dashboard.Settings.ApplicationScope.PluginsGroups.Default.FullViewNetworks;
        }
        public override string FriendlyName {
            get {
                return StringProtector.aa(1639403438);
            }
        }
        protected override bool IsEnabled {
            get {
                return DORLATO.Dashboard.Plugins.Rtc.Properties.GlobalSettings.Default.IsEnabled;
            }
        }
        protected override void InitializeExtension() {
            Controls.FullViewRtcControl control = new Controls.FullViewRtcControl();
            control.RtcViewModel = this.RtcViewModel;
            base.Extension = control;
        }
    }
    public class LightViewRtcPlugin : RtcPlugin {
        public LightViewRtcPlugin() {
            base.GroupName = DORLATO.Dashboard.Settings.ApplicationScope.PluginsGroups.Default.LightViewNetworks;
        }
        public override string FriendlyName {
            get {
                return StringProtector.aa(1639403386);
            }
        }
        protected override bool IsEnabled {
            get {
                return DORLATO.Dashboard.Plugins.Rtc.Properties.GlobalSettings.Default.IsEnabled;
            }
        }
        protected override void InitializeExtension() {
            UI.Controls.HeaderedControl headeredControl = new UI.Controls.HeaderedControl();
            headeredControl.Header = new DORLATO.Dashboard.Core.BusinessEntities.CultureAwareLabel() {
                ResourceKey = StringProtector.aa(1639403422), ResourceFile = DORLATO.Dashboard.Plugins.Rtc.Properties.GlobalSettings.Default.RtcResName
            };
            headeredControl.LongHeader = new DORLATO.Dashboard.Core.BusinessEntities.CultureAwareLabel() {
                ResourceKey = StringProtector.aa(1639403422), ResourceFile = DORLATO.Dashboard.Plugins.Rtc.Properties.GlobalSettings.Default.RtcResName
            };
            headeredControl.Content = new Controls.LightViewRtcControl() {
                RtcViewModel = this.RtcViewModel
            };
            base.Extension = headeredControl;
        }
    }
    public abstract class RtcPlugin : DORLATO.Dashboard.Core.Library.Plugin {
        private static DORLATO.Dashboard.Plugins.Rtc.ViewModel.RtcViewModel viewModel;
        protected abstract void InitializeExtension();
        static RtcPlugin() {
            DORLATO.DashBoard.Core.Factory.Instance.CoreUI.UICultureHelper.TryRegister(DORLATO.Dashboard.Plugins.Rtc.Properties.RtcRes.ResourceManager, DORLATO.Dashboard.Plugins.Rtc.Properties.GlobalSettings.Default.RtcResName);
        }
        public RtcPlugin() {
            base.SupportedOperators.Add(StringProtector.aa(1639403376));
        }
        public override string FriendlyName {
            get {
                return StringProtector.aa(1639403367);
            }
        }
        protected DORLATO.Dashboard.Plugins.Rtc.ViewModel.RtcViewModel RtcViewModel {
            get {
                return viewModel;
            }
        }
        public override void Initialize() {
            InitializeViewModel();
            if (base.Extension == null) {
                base.PluginHelper.TaskManager.InvokeInUI(new DORLATO.Dashboard.Core.Common.Procedure(InitializeExtension));
            }
        }
        protected override void OnPluginStarted() {
            if (RtcViewModel != null) {
                RtcViewModel.RtcService.Start();
            }
        }
        protected override void OnPluginSuspended() {
            if (RtcViewModel != null) {
                RtcViewModel.RtcService.Suspend();
            }
        }
        protected override void OnPluginStopped() {
            if (RtcViewModel != null) {
                RtcViewModel.RtcService.Stop();
            }
        }
        private void InitializeViewModel() {
            if (viewModel != null) {
                return;
            }
            RtcService service = new RtcService() {
                TaskManager = base.PluginHelper.TaskManager, DongleService = base.PluginHelper.Services.DongleService, OperatorService = base.PluginHelper.Services.OperatorConfigurationService, DevicesService = base.PluginHelper.Services.DevicesService
            };
            service.Initialize();
            viewModel = new ViewModel.RtcViewModel(service);
            base.PluginHelper.Services.RefreshRequested += new System.EventHandler(this.OnRefreshRequested);
        }
        private void OnRefreshRequested(object sender, System.EventArgs e) {
            RtcViewModel.RtcService.Refresh();
        }
    }
}
namespace DORLATO.Dashboard.Plugins.Rtc.Properties {
    [System.Runtime.CompilerServices.CompilerGenerated]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class GlobalSettings : System.Configuration.ApplicationSettingsBase {
        public GlobalSettings() {
        }
        private static GlobalSettings defaultInstance = (GlobalSettings)System.Configuration.SettingsBase.Synchronized(new GlobalSettings());
        public static GlobalSettings Default {
            get {
                return defaultInstance;
            }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("0812345678")]
        public string NationalPhoneNumber {
            get {
                return (string)this[StringProtector.aa(1639403244)];
            }
        }
        [System.Configuration.DefaultSettingValue("0033112345678")]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.ApplicationScopedSetting]
        public string InternationalPhoneNumber {
            get {
                return (string)this[StringProtector.aa(1639402758)];
            }
        }
        [System.Configuration.ApplicationScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("Rtc")]
        public string RtcResName {
            get {
                return (string)this[StringProtector.aa(1639402789)];
            }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("rtc_sga")]
        public string Realm {
            get {
                return (string)this[StringProtector.aa(1639402806)];
            }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("{0}@{1}")]
        public string UserNameFormat {
            get {
                return (string)this[StringProtector.aa(1639402810)];
            }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("00:00:15")]
        [System.Configuration.ApplicationScopedSetting]
        public System.TimeSpan DisconnectionTimeout {
            get {
                return (System.TimeSpan)this[StringProtector.aa(1639402839)];
            }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("True")]
        public bool IsEnabled {
            get {
                return (bool)this[StringProtector.aa(1639402858)];
            }
        }
    }
}
