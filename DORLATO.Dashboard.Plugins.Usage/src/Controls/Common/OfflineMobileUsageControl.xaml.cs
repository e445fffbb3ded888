/*
 * A usage control, implementing IUsageControl, that holds injected services, user settings and an
 * IsActive flag as dependency properties, and handles a routed command that resets total
 * statistics. The CanExecute handler enables the command only when a dongle service is present and
 * its SIM repositories service has a current entry. The Execute handler then replaces that entry's
 * TotalStats with a fresh MinimalConnectionStats.
 */
using System.Windows;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Usage;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Controls;
using System.Windows.Input;
using DORLATO.Dashboard.Core;
using MinimalConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.MinimalConnectionStats;

namespace DORLATO.Dashboard.Plugins.Usage.Controls.Common
{
    public partial class OfflineMobileUsageControl : TSUserControl, IUsageControl
    {
        public OfflineMobileUsageControl()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// IsActive binds two-way by default, so a binding written without a Mode also pushes
        /// changes made on the control back to its source.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(OfflineMobileUsageControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// The services default to null and are expected to arrive through bindings; DongleService
        /// is the only one this file reads.
        /// </summary>
        public static readonly DependencyProperty UsageServiceProperty = DependencyProperty.Register("UsageService", typeof(IUsageService), typeof(OfflineMobileUsageControl), new UIPropertyMetadata(null));
        public static readonly DependencyProperty DongleServiceProperty = DependencyProperty.Register("DongleService", typeof(IDongleService), typeof(OfflineMobileUsageControl), new UIPropertyMetadata(null));
        public static readonly DependencyProperty OperatorConfigServiceProperty = DependencyProperty.Register("OperatorConfigService", typeof(IOperatorConfigurationService), typeof(OfflineMobileUsageControl), new UIPropertyMetadata(null));

        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register("Settings", typeof(UserSettings), typeof(OfflineMobileUsageControl), new UIPropertyMetadata(null));

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public IUsageService UsageService
        {
            get { return (IUsageService)GetValue(UsageServiceProperty); }
            set { SetValue(UsageServiceProperty, value); }
        }
        public IDongleService DongleService
        {
            get { return (IDongleService)GetValue(DongleServiceProperty); }
            set { SetValue(DongleServiceProperty, value); }
        }
        public IOperatorConfigurationService OperatorConfigService
        {
            get { return (IOperatorConfigurationService)GetValue(OperatorConfigServiceProperty); }
            set { SetValue(OperatorConfigServiceProperty, value); }
        }

        public UserSettings Settings
        {
            get { return (UserSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        #endregion Properties

        #region UsageControl

        private void CanExecuteResetTotalStats(object sender, CanExecuteRoutedEventArgs e)
        {
            // The null check short-circuits, so an unset DongleService disables the command
            // instead of throwing. SimService and SimRepositoriesService are not checked. Example:
            // with DongleService set but Current null, CanExecute is false.
            e.CanExecute = DongleService != null && DongleService.SimService.SimRepositoriesService.Current != null;
            // Marking the query handled stops it from routing further up the element tree.
            e.Handled = true;
        }

        private void ExecuteResetTotalStats(object sender, ExecutedRoutedEventArgs e)
        {
            // Dereferences DongleService and Current without checks, relying on the CanExecute
            // handler having found them non-null. The statistics object is replaced rather than
            // modified, so the previous object stays as it was.
            DongleService.SimService.SimRepositoriesService.Current.TotalStats = MinimalConnectionStats.New();
            e.Handled = true;
        }

        #endregion UsageControl

    }
}
