/*
 * A WPF user control whose code only declares four dependency properties for its XAML view to bind
 * to: whether the tab is active, the usage service, the Wi-Fi service and the user settings. The
 * host or a binding supplies their values, and none of them is read in code here.
 */
using System.Windows;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Plugins.Usage.Controls.Others
{
    /// <summary>
    /// The Wi-Fi usage tab: the usage service and the Wi-Fi service its view shows, as the mobile
    /// tab has them for the mobile connection.
    /// </summary>
    public partial class WifiUsageControl : TSUserControl, IUsageControl
    {
        /// <summary>
        /// Defaults to false. It binds two-way by default, so a binding without a Mode writes
        /// changes back to its source.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(WifiUsageControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// Defaults to null until the host sets it, so the view's bindings must tolerate a missing
        /// service.
        /// </summary>
        public static readonly DependencyProperty UsageServiceProperty = DependencyProperty.Register("UsageService", typeof(IUsageService), typeof(WifiUsageControl), new UIPropertyMetadata(null));
        /// <summary>
        /// Defaults to null until the host sets it, like UsageService.
        /// </summary>
        public static readonly DependencyProperty WifiServiceProperty = DependencyProperty.Register("WifiService", typeof(IWifiService), typeof(WifiUsageControl), new UIPropertyMetadata(null));
        /// <summary>
        /// Defaults to null until the host sets it.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register("Settings", typeof(UserSettings), typeof(WifiUsageControl), new UIPropertyMetadata(null));

        public WifiUsageControl()
        {
            // Loads the XAML view, so its bindings to these properties exist once construction
            // ends.
            InitializeComponent();
        }

        public bool IsActive
        {
            // Bindings and styles call SetValue directly and bypass these wrappers, so logic added
            // to a wrapper would not always run.
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public IUsageService UsageService
        {
            get { return (IUsageService)GetValue(UsageServiceProperty); }
            set { SetValue(UsageServiceProperty, value); }
        }

        public IWifiService WifiService
        {
            get { return (IWifiService)GetValue(WifiServiceProperty); }
            set { SetValue(WifiServiceProperty, value); }
        }

        public UserSettings Settings
        {
            get { return (UserSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }
    }
}
