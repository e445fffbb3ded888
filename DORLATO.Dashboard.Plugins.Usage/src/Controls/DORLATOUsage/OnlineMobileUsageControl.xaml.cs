/*
 * Provides a WPF usage panel that can refresh consumption on demand and show a notification when a
 * dongle connects. The services, the consumption data, the active state and the user settings
 * arrive through dependency properties. Assigning DongleService moves the Connected subscription
 * from the old service to the new one. When a dongle connects, if the control is active and the
 * settings ask for it, a background task refreshes consumption immediately. If the resulting
 * UserConsumption allows credits, it then sends InformOnline to the UI thread to raise the
 * notification. A refresh command does the same immediate refresh in the background without
 * notifying.
 */
#region Using Directives

using System.Windows;
using System.Windows.Input;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Controls;

#endregion

namespace DORLATO.Dashboard.Plugins.Usage.Controls.DORLATOUsage
{
    /// <summary>
    /// Interaction logic for OnlineMobileUsageControl.xaml
    /// </summary>
    public partial class OnlineMobileUsageControl : TSUserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineMobileUsageControl"/> class.
        /// </summary>
        public OnlineMobileUsageControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="ConsumptionService"/>.
        /// </summary>
        public static readonly DependencyProperty ConsumptionServiceProperty =
            DependencyProperty.Register(
                nameof(ConsumptionService),
                typeof(IRefreshService),
                typeof(OnlineMobileUsageControl),
                new UIPropertyMetadata(null));
        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="UserConsumption"/>.
        /// </summary>
        public static readonly DependencyProperty UserConsumptionProperty =
            DependencyProperty.Register(
                nameof(UserConsumption),
                typeof(UserConsumptionInfo),
                typeof(OnlineMobileUsageControl),
                new UIPropertyMetadata(null));
        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="OperatorConfigService"/>.
        /// </summary>
        public static readonly DependencyProperty OperatorConfigServiceProperty =
            DependencyProperty.Register(
                nameof(OperatorConfigService),
                typeof(IOperatorConfigurationService),
                typeof(OnlineMobileUsageControl),
                new UIPropertyMetadata(null));
        /// <summary>
        /// Changes to this property go through OnDongleServicePropertyChanged, which keeps the
        /// Connected subscription matched to the current service.
        /// </summary>
        public static readonly DependencyProperty DongleServiceProperty =
            DependencyProperty.Register(
                nameof(DongleService),
                typeof(IDongleService),
                typeof(OnlineMobileUsageControl),
                new UIPropertyMetadata(null, OnDongleServicePropertyChanged));
        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="IsActive"/>.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(
                nameof(IsActive),
                typeof(bool),
                typeof(OnlineMobileUsageControl),
                new UIPropertyMetadata(false));
        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="Settings"/>.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty =
            DependencyProperty.Register(
                nameof(Settings),
                typeof(UserSettings),
                typeof(OnlineMobileUsageControl),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the dongle service.
        /// </summary>
        /// <value>The dongle service.</value>
        public IDongleService DongleService
        {
            get { return (IDongleService)GetValue(DongleServiceProperty); }
            set { SetValue(DongleServiceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the consumption service.
        /// </summary>
        /// <value>The consumption service.</value>
        public IRefreshService ConsumptionService
        {
            get { return (IRefreshService)GetValue(ConsumptionServiceProperty); }
            set { SetValue(ConsumptionServiceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the operator config service.
        /// </summary>
        public IOperatorConfigurationService OperatorConfigService
        {
            get { return (IOperatorConfigurationService)GetValue(OperatorConfigServiceProperty); }
            set { SetValue(OperatorConfigServiceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the user consumption.
        /// </summary>
        public UserConsumptionInfo UserConsumption
        {
            get { return (UserConsumptionInfo)GetValue(UserConsumptionProperty); }
            set { SetValue(UserConsumptionProperty, value); }
        }

        /// <summary>
        /// Registered with plain UIPropertyMetadata, so unlike the property of the same name in
        /// DorlatoMobileUsageControl it does not bind two-way by default.
        /// </summary>
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public UserSettings Settings
        {
            get { return (UserSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Detaches from the old service before attaching to the new one, so only the current
        /// service's Connected event reaches this control. A null value on either side is skipped.
        /// </summary>
        private static void OnDongleServicePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            OnlineMobileUsageControl d = sender as OnlineMobileUsageControl;

            if (d != null)
            {
                IDongleService service = e.OldValue as IDongleService;
                if (service != null)
                {
                    d.OnUnregistred(service);
                }

                service = e.NewValue as IDongleService;
                if (service != null)
                {
                    d.OnRegistered(service);
                }
            }
        }

        /// <summary>
        /// The service is cast to IConnectionEvents&lt;CompositeDevice&gt; to reach its Connected
        /// event. The cast throws InvalidCastException if the service does not implement that
        /// interface.
        /// </summary>
        private void OnRegistered(IDongleService dongleService)
        {
            ((IConnectionEvents<CompositeDevice>)dongleService).Connected += OnDongleConnected;
        }

        private void OnUnregistred(IDongleService dongleService)
        {
            ((IConnectionEvents<CompositeDevice>)dongleService).Connected -= OnDongleConnected;
        }

        /// <summary>
        /// Notifies only when the plugin has made the control active and the user setting
        /// NotifyConsumptionWhenConnected is on. The refresh is queued as background work, so the
        /// handler returns without waiting for it.
        /// </summary>
        private void OnDongleConnected(object sender, System.EventArgs e)
        {
            if (IsActive && Settings.NotifyConsumptionWhenConnected)
            {
                TaskManager.ExecuteBackground(RefreshAndInformOnline);
            }
        }

        /// <summary>
        /// The immediate refresh runs before UserConsumption is checked. The notification goes to
        /// the UI thread only when that value is non-null and has CanUseCredits set to true. Any
        /// exception is written to the trace as a warning instead of escaping the background task.
        /// </summary>
        private void RefreshAndInformOnline()
        {
            try
            {
                ConsumptionService.RefreshImmediatly(true);

                if (UserConsumption != null && UserConsumption.CanUseCredits)
                {
                    TaskManager.InvokeInUI(InformOnline);
                }
            }
            catch (System.Exception ex)
            {
                TraceWriter.WriteException(
                    TraceWriterLevel.Warning,
                    CoreTranslations.NotificationManager_CannotNotifyOnlineUsageFailed,
                    ex);
            }
        }

        /// <summary>
        /// Packs the current consumption, the configuration service, the SIM repositories and the
        /// settings into the payload sent as UsageConnectionUsage. It is reached through
        /// TaskManager.InvokeInUI.
        /// </summary>
        private void InformOnline()
        {
            this.Inform(
                ClientNotificationEvent.UsageConnectionUsage,
                new ConnectionUsageNotification
                {
                    Consumption = UserConsumption,
                    OperatorConfigService = OperatorConfigService,
                    SimRepositoriesService = DongleService.SimService.SimRepositoriesService,
                    Settings = Settings,
                });
        }

        /// <summary>
        /// The refresh command is always enabled. Marking the query as handled stops it from
        /// travelling further up the element tree.
        /// </summary>
        private void OnCanRefresh(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Queues the immediate refresh in the background and marks the command as handled. Unlike
        /// a connection event, it never raises a notification.
        /// </summary>
        private void OnRefresh(object sender, ExecutedRoutedEventArgs e)
        {
            TaskManager.ExecuteBackground(RefreshConsumption);
            e.Handled = true;
        }

        private void RefreshConsumption()
        {
            this.ConsumptionService.RefreshImmediatly(true);
        }
        #endregion
    }
}
