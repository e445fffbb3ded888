/*
 * Code-behind for the full view, which selects tabs, adds and removes plug-in tabs, and decides
 * whether the customer service configuration is shown. ListenEvents subscribes to dongle and SIM
 * repository changes and starts plug-in registration, and RemoveEventsNotifications undoes each
 * step, so the two must stay paired. A dongle change is passed to the UI thread, where the view
 * leaves the SMS tab if no dongle remains. Show commands only set SelectedView, and every path
 * that touches CustomerServiceConfiguration sets it to Visible, so in this code it never goes back
 * to Collapsed.
 */
using DORLATO.Dashboard.Client.Interfaces;
using System.Windows;
using System.Windows.Input;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.CoreUI.Helpers;
using System;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Settings.ApplicationScope;
using DORLATO.Dashboard.UI.Controls;
using Factory = DORLATO.DashBoard.Core.Factory;


namespace DORLATO.Dashboard.Client.Views.FullView
{
    public partial class View
    {


        #region Dependency properties
        /// <summary>
        /// Starts Collapsed; this file only ever sets it to Visible, from the settings, from the
        /// advanced configuration command or from a personal SIM number.
        /// </summary>
        public static readonly DependencyProperty CustomerServiceConfigurationProperty = DependencyProperty.Register(nameof(CustomerServiceConfiguration),
            typeof(Visibility), typeof(View), new UIPropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Typed object because it receives both the view's own tabs and a plug-in's Extension
        /// object, as in ShowVpn.
        /// </summary>
        public static readonly DependencyProperty SelectedViewProperty = DependencyProperty.Register(nameof(SelectedView), typeof(object),
                                                                                                     typeof(View), new UIPropertyMetadata(null));
        #endregion


        public Visibility CustomerServiceConfiguration
        {
            get => (Visibility)GetValue(CustomerServiceConfigurationProperty);
            set => SetValue(CustomerServiceConfigurationProperty, value);
        }
        public object SelectedView
        {
            get => GetValue(SelectedViewProperty);
            set => SetValue(SelectedViewProperty, value);
        }


        /// <summary>
        /// The tabs of the MainTabs plug-ins (the VPN tab), added after the view's own; null when no
        /// library is loaded.
        /// </summary>
        private IPluginsListener<object> MainTabsListener { get; set; }


        /// <summary>
        /// MainTabsListener is created only when the factory has a library; otherwise it stays null
        /// and both event methods skip plug-in registration.
        /// </summary>
        public View()
        {
            InitializeComponent();
            if (Factory.Instance.Library != null)
            {
                MainTabsListener = Factory.Instance.Library.CreatePluginsListener<object>();
            }
        }

        /// <summary>
        /// A null helper is ignored, so whatever visibility was set before stays as it is.
        /// </summary>
        protected override void OnSettingsHelperChanged(ISettingsHelper oldValue, ISettingsHelper newValue)
        {
            // On réévalue lors de chanegemnt de settingsHelper
            if (newValue != null)
            {
                CheckCustomerServiceConfiguration(newValue);
            }
        }

        /// <summary>
        /// Every subscription added here has a matching removal in RemoveEventsNotifications, so a
        /// handler added here must also be removed there, or the services keep calling this view.
        /// </summary>
        protected override void ListenEvents(IServices services)
        {
            services.DongleService.CurrentDongleChanged += DongleService_CurrentDongleChanged;
            services.DongleService.SimService.SimRepositoriesService.CurrentRepositoryChanged += SimRepositoriesService_CurrentRepositoryChanged;
            if (MainTabsListener != null)
            {
                // Registration runs in the background, so AddMainTab and RemoveMainTab can be
                // called off the UI thread, which is why both of them marshal their work.
                TaskManager.ExecuteBackground(() => MainTabsListener.Register(PluginsGroups.Default.MainTabs, AddMainTab, RemoveMainTab));
            }

            base.ListenEvents(services);
        }

        protected override void RemoveEventsNotifications(IServices services)
        {
            services.DongleService.CurrentDongleChanged -= DongleService_CurrentDongleChanged;
            services.DongleService.SimService.SimRepositoriesService.CurrentRepositoryChanged -= SimRepositoriesService_CurrentRepositoryChanged;
            if (MainTabsListener != null)
            {
                // Unlike Register, Unregister runs on the calling thread.
                MainTabsListener.Unregister();
            }

            base.RemoveEventsNotifications(services);
        }
        #region Event Handler
        // Mettre à jour la Dongle courant
        private void DongleService_CurrentDongleChanged(object sender, EventArgs e)
        {
            IServices services = Services;
            // With no services or no task manager there is nothing to check, so no UI work is
            // queued.
            if (services != null && TSUserControl.TaskManager != null)
            {
                // // il faut absolument s'exécuter dans le thread UI pour traiter la mise à jour du service de SMS après un évènement de branchement de l'appareil.
                TSUserControl.TaskManager.InvokeInUI(CheckSmsPane);
            }
        }

        // Plug-ins come and go on background threads; the tabs are changed on the UI thread.
        private void AddMainTab(object tab)
        {
            TaskManager.InvokeInUI(delegate
                {
                    // The Full view of a former main window (before a switch of style) may still
                    // hold the tab: a tab has one parent.
                    UIHelper.ChangeParent(tab as DependencyObject, null);
                    tabControl.Items.Add(tab);
                });
        }

        /// <summary>
        /// Blocks until the UI thread has run the delegate, then returns its result to the plug-in
        /// listener.
        /// </summary>
        private bool RemoveMainTab(object tab)
        {
            return TaskManager.InvokeInUI<bool>(delegate
                {
                    // Read before Remove, so the result says whether the tab was present; for a
                    // tab that was never added it returns false.
                    bool found = tabControl.Items.Contains(tab);
                    tabControl.Items.Remove(tab);
                    return found;
                });
        }
        #endregion

        #region Forced commands
        private void ShowWriteSms()
        {
            SelectedView = smsTab;
            ShowWriteSms(smsPane);
        }

        /// <summary>
        /// Affiche les Inbox
        /// </summary>
        public void ShowInbox()
        {
            SelectedView = smsTab;
            ShowInbox(smsPane);
        }
        #endregion


        private void CheckSmsPane()
        {
            // Only a view that is showing the SMS tab is moved; any other selected tab is left
            // alone.
            if (SelectedView == smsTab)
            {
                if (Services.DongleService.CurrentDongle == null)
                {
                    SelectedView = networksTab;
                    // Aucun modem connecté, on affiche la page des reseaux au lieu du SMS
                }
            }
        }

        #region Commands
        /// <summary>
        /// Always enabled, and marked handled so the route stops at this view.
        /// </summary>
        private void AdvancedConfiguration_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void AdvancedConfiguration_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opening it by command is one way only, and nothing here hides it again.
            CustomerServiceConfiguration = Visibility.Visible;
            e.Handled = true;
        }
        #endregion

        private void CheckCustomerServiceConfiguration(ISettingsHelper settingsHelper)
        {
            // A simulated device shows the configuration as soon as its settings helper arrives.
            if (settingsHelper.Settings.IsSimulatedDevice)
            {
                CustomerServiceConfiguration = Visibility.Visible;
            }
        }

        private void SimRepositoriesService_CurrentRepositoryChanged(object sender, EventArgs e)
        {
            if (Services != null)
            {
                SimRepository current = Services.DongleService.SimService.SimRepositoriesService.Current;
                // A current repository whose number is not empty and which is not a corporate
                // number shows the configuration; an empty number, a corporate number or no
                // repository changes nothing.
                if (current != null
                    && !string.IsNullOrEmpty(current.PhoneNumber)
                    && !current.IsCorpNumber)
                {
                    CustomerServiceConfiguration = Visibility.Visible;
                }
            }
        }

        public override void Show(ShowCommandType type)
        {
            // Any command type without a case here is ignored, and the selected view stays
            // unchanged.
            switch (type)
            {
                case ShowCommandType.Inbox:
                    ShowInbox();
                    break;
                case ShowCommandType.WriteSms:
                    ShowWriteSms();
                    break;
                case ShowCommandType.Configuration:
                    ShowSettings();
                    break;
                case ShowCommandType.Solde:
                    ShowBalance();
                    break;
                case ShowCommandType.Vpn:
                    ShowVpn();
                    break;
            }
        }

        private void ShowVpn()
        {
            // With no VPN plug-in, the command does nothing and the current tab stays selected.
            if (Services.VpnService.MainUIVpnPlugin != null)
            {
                SelectedView = Services.VpnService.MainUIVpnPlugin.Extension;
            }
        }

        public void ShowBalance()
        {
            // Selecting the tab object is enough, since the tab control follows SelectedView.
            SelectedView = balanceTab;
        }

        public void ShowSettings()
        {
            SelectedView = settingsTab;
        }



    }
}
