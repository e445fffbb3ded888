/*
 * Exposes a WPF usage panel that gets its services through dependency properties and works out a
 * CanUseOnlineUsage flag from live dongle and SIM state. Assigning DongleService moves the event
 * subscriptions from the old service to the new one and recomputes the flag at once. Roaming
 * changes, switches of the current SIM repository and that repository's consumption updates all
 * lead back to GetCanUseOnlineUsage. A SIM switch or a number change also asks ConsumptionService
 * to refresh, but only while the control is visible. The flag is true only at home, with a current
 * dongle, a current SIM repository and consumption that allows credits.
 */
#region Using Directives

using System.Windows;

using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Controls;

#endregion

namespace DORLATO.Dashboard.Plugins.Usage.Controls.DORLATOUsage
{
    /// <summary>
    /// Interaction logic for DORLATOMobileUsageControl.xaml
    /// </summary>
    public partial class DorlatoMobileUsageControl : TSUserControl, IUsageControl
    {
        #region Properties

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="UsageService"/>.
        /// </summary>
        public static readonly DependencyProperty UsageServiceProperty =
            DependencyProperty.Register(
                "UsageService",
                typeof(IUsageService),
                typeof(DorlatoMobileUsageControl),
                new UIPropertyMetadata(null));
        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="ConsumptionService"/>.
        /// </summary>
        public static readonly DependencyProperty ConsumptionServiceProperty =
            DependencyProperty.Register(
                "ConsumptionService",
                typeof(IRefreshService),
                typeof(DorlatoMobileUsageControl),
                new UIPropertyMetadata(null));
        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="DongleService"/>.
        /// </summary>
        public static readonly DependencyProperty DongleServiceProperty =
            DependencyProperty.Register(
                "DongleService",
                typeof(IDongleService),
                typeof(DorlatoMobileUsageControl),
                new UIPropertyMetadata(null, new PropertyChangedCallback(OnDongleServicePropertyChanged)));
        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="OperatorConfigService"/>.
        /// </summary>
        public static readonly DependencyProperty OperatorConfigServiceProperty =
            DependencyProperty.Register(
                "OperatorConfigService",
                typeof(IOperatorConfigurationService),
                typeof(DorlatoMobileUsageControl),
                new UIPropertyMetadata(null));

        /// <summary>
        /// The control writes this flag itself through UpdateCanUseOnlineUsage whenever the dongle,
        /// roaming or consumption state changes. It starts as false.
        /// </summary>
        public static readonly DependencyProperty CanUseOnlineUsageProperty =
            DependencyProperty.Register(
                "CanUseOnlineUsage",
                typeof(bool),
                typeof(DorlatoMobileUsageControl),
                new UIPropertyMetadata(false));

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="IsActive"/>.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(
                "IsActive",
                typeof(bool),
                typeof(DorlatoMobileUsageControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="Settings"/>.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty =
            DependencyProperty.Register(
                "Settings",
                typeof(UserSettings),
                typeof(DorlatoMobileUsageControl),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Registered to bind two-way by default. UsagePlugin sets it to true when the plugin
        /// starts and to false when the plugin is suspended or stopped.
        /// </summary>
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        /// Gets or sets the usage service.
        /// </summary>
        /// <value>The usage service.</value>
        public IUsageService UsageService
        {
            get { return (IUsageService)GetValue(UsageServiceProperty); }
            set { SetValue(UsageServiceProperty, value); }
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
        /// Gets or sets the dongle service.
        /// </summary>
        /// <value>The dongle service.</value>
        public IDongleService DongleService
        {
            get { return (IDongleService)GetValue(DongleServiceProperty); }
            set { SetValue(DongleServiceProperty, value); }
        }
        /// <summary>
        /// Gets or sets the operator config service.
        /// </summary>
        public IOperatorConfigurationService OperatorConfigService
        {
            get { return (IOperatorConfigurationService)GetValue(OperatorConfigServiceProperty); }
            set { SetValue(OperatorConfigServiceProperty, value); }
        }
        public bool CanUseOnlineUsage
        {
            get { return (bool)GetValue(CanUseOnlineUsageProperty); }
            set { SetValue(CanUseOnlineUsageProperty, value); }
        }

        public UserSettings Settings
        {
            get { return (UserSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DorlatoMobileUsageControl"/> class.
        /// </summary>
        public DorlatoMobileUsageControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs on every change of DongleService. The old service is detached before the new one is
        /// attached, so a replaced service no longer calls this control. Setting the property to
        /// null only detaches, and the recompute then leaves CanUseOnlineUsage false.
        /// </summary>
        private static void OnDongleServicePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var d = sender as DorlatoMobileUsageControl;

            if (d != null)
            {
                var dongleService = e.OldValue as IDongleService;
                if (dongleService != null)
                {
                    d.OnUnregistred(dongleService);
                }

                dongleService = e.NewValue as IDongleService;
                if (dongleService != null)
                {
                    d.OnRegistered(dongleService);
                }

                d.UpdateCanUseOnlineUsage();
            }
        }

        /// <summary>
        /// Subscribes to roaming changes and to switches of the current SIM repository.
        /// OnUnregistred must remove exactly these two handlers so the two methods stay symmetric.
        /// </summary>
        private void OnRegistered(IDongleService dongleService)
        {
            dongleService.SimService.MobileNetworkInfoService.AbroadChanged += OnAbroad;
            dongleService.SimService.SimRepositoriesService.CurrentRepositoryChanged += OnCurrentSimChanged;
        }

        private void OnUnregistred(IDongleService dongleService)
        {
            dongleService.SimService.MobileNetworkInfoService.AbroadChanged -= OnAbroad;
            dongleService.SimService.SimRepositoriesService.CurrentRepositoryChanged -= OnCurrentSimChanged;
        }

        private void OnAbroad(
            object sender,
            DashBoard.Core.EventArguments.ElementEventArgs<MobileNetworkInformation> e)
        {
            UpdateCanUseOnlineUsage();
        }

        /// <summary>
        /// Each handler is removed before it is added, so switching back to the same repository
        /// does not stack duplicate subscriptions on it. A null repository skips the refresh but
        /// still recomputes the flag, which then becomes false.
        /// </summary>
        private void OnCurrentSimChanged(object sender, System.EventArgs e)
        {
            var currentRepository = DongleService.SimService.SimRepositoriesService.Current;

            if (currentRepository != null)
            {
                currentRepository.UserConsumptionChanged -= OnUserConsumptionUpdated;
                currentRepository.UserConsumptionChanged += OnUserConsumptionUpdated;
                currentRepository.NumberChanged -= OnNumberChanged;
                currentRepository.NumberChanged += OnNumberChanged;
                // Calls the parameterless overload, which refreshes consumption only while the
                // control is visible.
                OnUserConsumptionUpdated();
            }

            UpdateCanUseOnlineUsage();
        }

        /// <summary>
        /// A number change triggers a consumption refresh, not a recompute of the flag.
        /// </summary>
        private void OnNumberChanged(object sender, System.EventArgs e)
        {
            OnUserConsumptionUpdated();
        }

        /// <summary>
        /// A consumption update only recomputes the flag and does not start another refresh.
        /// </summary>
        private void OnUserConsumptionUpdated(object sender, System.EventArgs e)
        {
            UpdateCanUseOnlineUsage();
        }

        /// <summary>
        /// Refreshes only while IsVisible is true. A hidden control leaves consumption untouched
        /// until the next SIM switch or number change.
        /// </summary>
        private void OnUserConsumptionUpdated()
        {
            if (IsVisible)
            {
                ConsumptionService.Refresh();
            }
        }

        private void UpdateCanUseOnlineUsage()
        {
            CanUseOnlineUsage = GetCanUseOnlineUsage();
        }

        /// <summary>
        /// Each link in the chain is checked before it is used. For example, a current dongle that
        /// reports IsAbroad as true returns false even when the SIM's consumption allows credits. A
        /// missing repository or a null UserConsumption also gives false.
        /// </summary>
        private bool GetCanUseOnlineUsage()
        {
            if (DongleService != null
                && DongleService.CurrentDongle != null
                && !DongleService.CurrentDongle.NetworkInformation.IsAbroad)
            {
                var currentSimRepository = DongleService.SimService.SimRepositoriesService.Current;

                if (currentSimRepository != null)
                {
                    var currentUserConsumption = currentSimRepository.UserConsumption;
                    return currentUserConsumption != null && currentUserConsumption.CanUseCredits;
                }
            }

            return false;
        }
        #endregion
    }
}
