/*
 * Hosts the VPN client list and turns network events into VPN connection decisions. Setting
 * Services moves the event subscriptions from the old services to the new ones and registers the
 * plug-in listener that feeds the client template selector. Mobile, Wi-Fi, LAN and dongle events
 * record a queued connection type and per-type connect wishes, then ask for a refresh. The refresh
 * is deferred while a connection retry is running, and it resumes when the retry state changes.
 * Routed-command handlers gate and run the profile actions: edit, export (which duplicates),
 * delete, connect and disconnect. Profile dialogs edit a clone and only write it back when the
 * dialog is accepted.
 */
using Factory = DORLATO.DashBoard.Core.Factory;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.DashBoard.Core.EventArguments;
using MainConnectionType = DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.CoreUI.Controls;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.Plugins.VpnClient.Properties;
using DORLATO.Dashboard.Settings.ApplicationScope;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Plugins.VpnClient.Controls
{
    /// <summary>
    /// Logique d'interaction pour VpnServiceControl.xaml
    /// </summary>
    public partial class VpnServiceControl : TSUserControl
    {
        #region Fields
        /// <summary>
        /// Only Services has a change callback, so assigning it is what attaches the control to the
        /// connection, dongle, LAN, Wi-Fi and VPN events.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register("Services", typeof(IServices), typeof(VpnServiceControl), new UIPropertyMetadata(default(IServices), InternalDependencyPropertyChanged));
        public static readonly DependencyProperty VpnServiceProperty = DependencyProperty.Register("VpnService", typeof(IVpnService), typeof(VpnServiceControl), new UIPropertyMetadata(null));

        /// <summary>
        /// Signal object passed to TaskManager.ExecuteLatest so that successive refresh requests
        /// share one key.
        /// </summary>
        private readonly object mConnectToMobileSignal = new object();
        private readonly object mDeleteSignal = new object();
        /// <summary>
        /// Set when a refresh was skipped because a retry was not Stopped.
        /// RetryInformationsOnStateChanged uses it to run the skipped refresh later, and a
        /// completed refresh clears it.
        /// </summary>
        private bool mHasReportedMobileConnectionChanged;
        private IPluginsListener<ResourceDictionary> mPluginsListener;
        /// <summary>
        /// One-shot override for the next refresh. When it is null, the main connection service's
        /// current type is used instead.
        /// </summary>
        private MainConnectionType? mQueuedConnectionType;
        /// <summary>
        /// Connect wishes start true, are lowered by a solicited connection event, and are read by
        /// DeterminePreConnect and then reset to true after each completed refresh.
        /// </summary>
        private bool mWantsToConnectToMobile;
        private bool mWantsToConnectToWifi;
        #endregion

        #region Constructors

        public VpnServiceControl()
        {
            InitializeComponent();
            // Both wishes are true before any connection event arrives.
            ResetConnectionWishes();
            if (Factory.Instance.Library != null)
            {
                PluginsListener = Factory.Instance.Library.CreatePluginsListener<ResourceDictionary>();
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Shows each client with the template its reader-template plug-in gives.
        /// </summary>
        public ClientTemplateSelector ClientTemplateSelector { get; } = new ClientTemplateSelector();

        public IPluginsListener<ResourceDictionary> PluginsListener
        {
            get { return mPluginsListener; }
            set { mPluginsListener = value; }
        }

        public IVpnService VpnService
        {
            get { return (IVpnService)GetValue(VpnServiceProperty); }
            set { SetValue(VpnServiceProperty, value); }
        }

        public IServices Services
        {
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }
        #endregion

        #region private Methods

        private static void InternalDependencyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The same local first holds the old services to unsubscribe them, then the new ones
            // to subscribe.
            var currentControl = sender as VpnServiceControl;
            var oldValue = (IServices)e.OldValue;
            if (oldValue != null)
            {
                currentControl.UnRegisterToServiceEvents(oldValue);
            }
            oldValue = (IServices)e.NewValue;
            if (oldValue != null)
            {
                currentControl.RegisterToServiceEvents(oldValue);
                // Runs for every non-null Services assignment, and it ends with a client-list
                // refresh.
                currentControl.InitializePluginsListener(oldValue);
            }
        }

        private void InitializePluginsListener(IServices services)
        {
            // Adds each type-to-DataTemplate pair from the reader-template plugin group (keyed by
            // DataTemplateKey, as the template plug-ins file them) to the client template selector
            // on the UI thread, then refreshes so the list reflects the current connection.
            PluginsListener.Register(PluginsGroups.Default.ReaderTemplate, collection => TaskManager.InvokeInUI(() => ClientTemplateSelector.Tags.AddRange(from DictionaryEntry item in collection where item.Key is DataTemplateKey && item.Value is DataTemplate select new DictionaryEntry(((DataTemplateKey)item.Key).DataType, item.Value).ToDeterminedTag<Type, DataTemplate>("ClientTemplateSelector"))), collection => TaskManager.InvokeInUI(() => collection.Cast<DictionaryEntry>().Any(item => item.Key is DataTemplateKey && item.Value is DataTemplate)));
            RefreshClientList();
        }

        private void RegisterToServiceEvents(IServices e)
        {
            e.ConnectionManager.RetryInformations.StateChanged += RetryInformationsOnStateChanged;
            e.VpnService.CurrentClientChanged += VpnServiceOnCurrentClientChanged;
            e.DongleService.CurrentDongleChanged += CurrentDongleChanged;
            e.DongleService.Connected += OnMobileConnected;
            e.LanService.Connected += OnLanConnected;
            e.WifiService.Connected += OnWifiConnected;
        }

        private void UnRegisterToServiceEvents(IServices e)
        {
            e.ConnectionManager.RetryInformations.StateChanged -= RetryInformationsOnStateChanged;
            e.VpnService.CurrentClientChanged -= VpnServiceOnCurrentClientChanged;
            e.DongleService.CurrentDongleChanged -= CurrentDongleChanged;
            e.DongleService.Connected -= OnMobileConnected;
            e.LanService.Connected -= OnLanConnected;
            e.WifiService.Connected -= OnWifiConnected;
        }

        private void CurrentDongleChanged(object sender, ElementEventArgs<CompositeDevice> e)
        {
            // Auto-connect on a dongle change only fires when the new dongle is present and its
            // network reports connected.
            if (VpnService.VpnConfiguration.AutoConnectOnMobile && e.Element != null && e.Element.NetworkInformation.IsConnected)
            {
                ConnectToMobile(MainConnectionType.Mobile);
            }
        }

        private void OnMobileConnected(object sender, ConnectionEventArgs<CompositeDevice> e)
        {
            if (VpnService.VpnConfiguration.AutoConnectOnMobile)
            {
                // The mobile wish becomes false for a connection classified as solicited, so the
                // next refresh passes false for Mobile.
                var isUnsolicited = IsUnsolicited(e);
                mWantsToConnectToMobile = isUnsolicited;
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.Vpn, "OnMobileConnected | {0}", isUnsolicited);
                ConnectToMobile(MainConnectionType.Mobile);
            }
        }

        /// <summary>
        /// Example: the event is unsolicited, the latest operation is Connect, the retry state is
        /// Stopped and Since exceeds ManualConnectionsThreshold, so the result is true. If the
        /// retry is still running, the result is false. For any other operation type, the event's
        /// own flag is kept.
        /// </summary>
        private bool IsUnsolicited(ConnectionEventArgs<CompositeDevice> e)
        {
            var isUnsolicited = e.IsUnsolicited;
            if (e.IsUnsolicited)
            {
                var connectionType = Services.ConnectionManager.LatestOperationType;
                var retryInformationsState = Services.ConnectionManager.RetryInformations.State;
                var since = Services.ConnectionManager.RetryInformations.Since;
                if (connectionType == ConnectivityActionType.Connect)
                {
                    isUnsolicited &= retryInformationsState == RetryInformationsState.Stopped && since > GlobalSettings.Default.ManualConnectionsThreshold;
                }

                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.Vpn, "IsUnsolicited | {0} | {1} | {2} | {3} | {4}", e.IsUnsolicited, retryInformationsState, connectionType, since, isUnsolicited);
            }
            return isUnsolicited;
        }

        private void OnLanConnected(object sender, EventArgs e)
        {
            if (VpnService.VpnConfiguration.AutoConnectOnLan)
            {
                // LAN sets no wish, so DeterminePreConnect's default returns true for it.
                ConnectToMobile(MainConnectionType.Lan);
            }
        }

        private void OnWifiConnected(object sender, ConnectionEventArgs<WifiProfile> e)
        {
            if (VpnService.VpnConfiguration.AutoConnectOnWifi)
            {
                mWantsToConnectToWifi = e.IsUnsolicited;
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.Vpn, "OnWifiConnected | {0}", e.IsUnsolicited);
                ConnectToMobile(MainConnectionType.Wifi);
            }
        }

        private void VpnServiceOnCurrentClientChanged(object sender, EventArgs e)
        {
            RefreshClientList();
        }

        /// <summary>
        /// Only refreshes when an earlier refresh was deferred by a running retry.
        /// </summary>
        private void RetryInformationsOnStateChanged(object sender, EventArgs e)
        {
            if (mHasReportedMobileConnectionChanged)
            {
                RefreshClientList();
            }
        }

        /// <summary>
        /// Handles every connection type, not just Mobile. It stores the type for the next
        /// DoRefreshClientList and then requests a refresh.
        /// </summary>
        private void ConnectToMobile(MainConnectionType connectionType)
        {
            mQueuedConnectionType = connectionType;
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Vpn, "ConnectToMobile | {0}", connectionType);
            RefreshClientList();
        }

        private void RefreshClientList()
        {
            // While a retry is running, nothing is scheduled. The request is only flagged so that
            // the retry state change replays it.
            if (Services.ConnectionManager.RetryInformations.State != RetryInformationsState.Stopped)
            {
                mHasReportedMobileConnectionChanged = true;
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Vpn, "RefreshClientList shortcut, RetryInformations.State = {0}", Services.ConnectionManager.RetryInformations.State);
            }
            else
            {
                // Hands DoRefreshClientList to TaskManager.ExecuteLatest with the
                // AutoConnectAvoidQuickChanges setting, keyed by mConnectToMobileSignal.
                var result = TaskManager.ExecuteLatest(GlobalSettings.Default.AutoConnectAvoidQuickChanges, mConnectToMobileSignal, DoRefreshClientList);
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.Vpn, "RefreshClientList | {0}", result);
            }
        }

        private void DoRefreshClientList()
        {
            // The retry state is checked again because the scheduled work can run after the state
            // has changed since it was requested.
            if (Services.ConnectionManager.RetryInformations.State != RetryInformationsState.Stopped)
            {
                mHasReportedMobileConnectionChanged = true;
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Vpn, "RefreshClientList shortcut, RetryInformations.State = {0}", Services.ConnectionManager.RetryInformations.State);
            }
            else
            {
                mHasReportedMobileConnectionChanged = false;
                var connectionType = mQueuedConnectionType ?? Services.MainConnectionService.MainConnectionType;
                // The wish is read before ResetConnectionWishes restores it to true, and the
                // queued type is cleared so that later refreshes fall back to the main connection
                // type.
                var wantsToConnect = DeterminePreConnect(connectionType);
                mQueuedConnectionType = null;
                ResetConnectionWishes();
                var result = VpnService.HandleConnection(connectionType, wantsToConnect);
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.Vpn, "DoRefreshClientList | {0} | {1}", connectionType, result);
            }
        }

        private void ResetConnectionWishes()
        {
            mWantsToConnectToWifi = true;
            mWantsToConnectToMobile = true;
            TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.Vpn, "ResetConnectionWishes");
        }

        private bool DeterminePreConnect(MainConnectionType connectionType)
        {
            switch (connectionType)
            {
                case MainConnectionType.Wifi:
                    return mWantsToConnectToWifi;
                case MainConnectionType.Mobile:
                    return mWantsToConnectToMobile;
                default:
                    return true;
            }
        }

        /// <summary>
        /// A profile action is allowed either for a profile while the current client is editable,
        /// or for the parameter that is the current client's active profile.
        /// </summary>
        private void CanExecuteProfileActions(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanExecute<IVpnProfile>(e) || CanExecuteProfileAction(e);
            e.Handled = true;
        }

        private void CanExecuteClientActions(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanExecute<IVpnClient>(e);
            e.Handled = true;
        }

        private void CanExecuteEditProfile(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanExecute<IVpnProfile>(e);
            e.Handled = true;
        }

        private void CanExecuteExportProfile(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanExecute<IVpnProfile>(e);
            e.Handled = true;
        }

        private void CanExecuteDeleteProfile(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanExecute<IVpnProfile>(e);
            e.Handled = true;
        }

        private void CanExecuteConnectProfile(object sender, CanExecuteRoutedEventArgs e)
        {
            // Connect is offered only for a profile that is not already the active one.
            e.CanExecute = CanExecute<IVpnProfile>(e) && !CanExecuteProfileAction(e);
            e.Handled = true;
        }

        private void CanExecuteDisconnectProfile(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disconnect ignores edit mode and depends only on the parameter being the active
            // profile.
            e.CanExecute = e.Parameter is IVpnProfile && CanExecuteProfileAction(e);
            e.Handled = true;
        }

        private void ExecuteEditClient(object sender, ExecutedRoutedEventArgs e)
        {
            // Left unhandled so that the command keeps bubbling to an ancestor's handler.
            e.Handled = false;
            CommandsHelper.ContinueBubbling(sender, e);
        }

        private void ExecuteAddProfile(object sender, ExecutedRoutedEventArgs e)
        {
            var client = e.Parameter as IVpnClient;
            AddNewProfile(client);
            e.Handled = true;
        }

        private void ExecuteEditProfile(object sender, ExecutedRoutedEventArgs e)
        {
            var profile = e.Parameter as IVpnProfile;
            DuplicateProfile(profile, false);
            e.Handled = true;
        }

        private void ExecuteExportProfile(object sender, ExecutedRoutedEventArgs e)
        {
            var profile = e.Parameter as IVpnProfile;
            DuplicateProfile(profile, true);
            e.Handled = true;
        }

        private void ExecuteDeleteProfile(object sender, ExecutedRoutedEventArgs e)
        {
            Procedure execute;
            var profile = e.Parameter as IVpnProfile;
            // Deletion runs in the background keyed by mDeleteSignal, and only after the user
            // confirms.
            if (Ask(null, VpnClientRes.DeleteProfileConfirmation, false))
            {
                execute = () => VpnService.DeleteProfile(profile);
                TaskManager.ExecuteBackground(mDeleteSignal, execute);
            }
        }

        private void ExecuteConnectProfile(object sender, ExecutedRoutedEventArgs e)
        {
            var profile = e.Parameter as IVpnProfile;
            VpnService.TrySelectProfile(profile.VpnClient, profile);
            e.Handled = true;
        }

        private void ExecuteDisconnectProfile(object sender, ExecutedRoutedEventArgs e)
        {
            var profile = e.Parameter as IVpnProfile;
            // Deselects only when this profile belongs to the current client and is its active
            // profile. Any other profile is ignored.
            if (profile != null && profile.VpnClient == VpnService.Current && profile == VpnService.Current.Profile)
            {
                VpnService.TrySelectProfile(null, null);
            }
            e.Handled = true;
        }

        private bool CanExecuteProfileAction(CanExecuteRoutedEventArgs e)
        {
            return VpnService != null && VpnService.Current != null && VpnService.Current.Profile == e.Parameter;
        }

        private bool CanExecute<T>(CanExecuteRoutedEventArgs e)
        {
            return VpnService != null && IsEditModeReadOnly(VpnService.Current) && e.Parameter is T;
        }

        /// <summary>
        /// Editing is allowed with no current client, or when that client is Disconnected or
        /// PartiallyDisconnected.
        /// </summary>
        private static bool IsEditModeReadOnly(IVpnClient client)
        {
            return client == null || client.State == ConnectionState.Disconnected || client.State == ConnectionState.PartiallyDisconnected;
        }

        private void AddNewProfile(IVpnClient e)
        {
            // Client initialization runs off the UI thread, and the dialog is then opened on the
            // UI thread.
            TaskManager.ExecuteBackground(() => InitializeClient(e));
        }

        private void InitializeClient(IVpnClient e)
        {
            e.Initialize();
            TaskManager.InvokeInUI(() => ShowNewProfileDialog(e));
        }

        private void ShowNewProfileDialog(IVpnClient e)
        {
            // The dialog edits a clone of a fresh profile. UpdateProfile applies the clone over
            // the fresh profile only when the dialog returns true, so cancelling discards it.
            var currentProfile = e.CreateNewProfile();
            var profile = currentProfile.Clone();
            var dialog = new VpnProfileWindow { VpnClient = e, VpnProfile = profile };

            if (dialog.ShowModal())
            {
                e.UpdateProfile(currentProfile, profile);
            }
        }

        private void DuplicateProfile(IVpnProfile e, bool isImportMode)
        {
            TaskManager.ExecuteBackground(() => InitializeProfileClient(e, isImportMode));
        }

        private void InitializeProfileClient(IVpnProfile e, bool isImportMode)
        {
            e.VpnClient.Initialize();
            TaskManager.InvokeInUI(() => ShowProfileDialog(e, isImportMode));
        }

        /// <summary>
        /// With isImportMode false (edit), the accepted clone replaces the original profile. With
        /// it true (export command), the clone is renamed through DuplicatedProfileName and saved
        /// over a newly created profile, so the original stays unchanged.
        /// </summary>
        private void ShowProfileDialog(IVpnProfile e, bool isImportMode)
        {
            var currentClient = e.VpnClient;
            var currentProfile = e;
            var profile = currentProfile.Clone();
            if (isImportMode)
            {
                profile.Name = string.Format(VpnClientRes.DuplicatedProfileName, profile.Name);
            }

            var dialog = new VpnProfileWindow { VpnClient = currentClient, VpnProfile = profile };
            if (dialog.ShowModal())
            {
                if (isImportMode)
                {
                    currentProfile = currentClient.CreateNewProfile();
                }
                currentClient.UpdateProfile(currentProfile, profile);
            }
        }
        #endregion
    }
}
