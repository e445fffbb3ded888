using WifiConnection = DORLATO.DashBoard.Core.BusinessEntities.WifiConnection;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using DORLATO.DashBoard.Core.EventArguments;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Timers;
using System.Windows;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.ClientCommands;
using Properties = DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.Resources.UI;
using DORLATO.Dashboard.Client.Common;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.ViewModel
{
    /// <summary>
    /// Side functionalities of the mobile applet
    /// </summary>
    internal partial class MobileViewModel
    {
        #region Properties

        /// <summary>
        /// Wifi view model
        /// </summary>
        public WifiViewModel WifiViewModel { get; set; }

        /// <summary>
        /// Gets or sets the notification handler
        /// </summary>
        public INotificationHandler NotificationHandler { get; set; }

        /// <summary>
        /// Service related to the dongle
        /// </summary>
        public IDongleService DongleService { get; set; }

        /// <summary>
        /// Gets or sets the connection switcher. Used to setup event handlers
        /// for switch initialisation
        /// </summary>
        public IConnectionSwitcherService ConnectionSwitcher { get; set; }

        /// <summary>
        /// Gets or sets the connection manager. Used to execute actions and to refresh the connection
        /// such so the front can be updated
        /// </summary>
        public IConnectionManager ConnectionManager { get; set; }

        /// <summary>
        /// Gets or sets the adapters helper. Used to setup event handlers consuming overridden/flushed routes
        /// </summary>
        public IAdaptersHelper AdaptersHelper { get; set; }

        /// <summary>
        /// Gets or sets the task manager. Used to execute delayed actions and prevent spam
        /// </summary>
        public ITaskManager TaskManager { get; set; }

        /// <summary>
        /// Used to count captive portal handling
        /// </summary>
        protected VolatileCounter CaptivePortalHandlingCounter { get; private set; }

        /// <summary>
        /// Gets or set the admin service that manhandles network adapters
        /// </summary>
        private static IAdminAdaptersHelper AdminAdaptersHelper { get; set; }

        #endregion
        
        #region Construction

        /// <summary>
        /// Static constructor
        /// </summary>
        static MobileViewModel()
        {
            // One admin adapters helper is created when the type is first used and shared by every
            // instance; the blacklist and unblacklist calls below go through it.
            AdminAdaptersHelper = Factory.Instance.AdminHelpers.CreateAdminAdaptersHelper();
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public MobileViewModel()
        {
            // Each instance counts its own captive portal operations, so the ids in the trace
            // lines are only unique within one view model.
            CaptivePortalHandlingCounter = new VolatileCounter();
        }

        #endregion

        #region Actions

        /// <summary>
        /// Do the connection in background if not already done
        /// </summary>
        public void BackgroundConnectOnce()
        {
            // The background and synchronous connect entry points pass the same MobileConnection
            // token, so the task manager keys them together.
            TaskManager.ExecuteBackground(OnceToken.MobileConnection, Connect);
        }

        /// <summary>
        /// Do the connection if not already done
        /// </summary>
        public void ConnectOnce()
        {
            TaskManager.ExecuteOnce(OnceToken.MobileConnection, Connect);
        }
        
        /// <summary>
        /// Disconnects in background if not already done
        /// </summary>
        public void BackgroundDisconnectOnce()
        {
            // All three disconnection flavours, background or not, share the MobileDisconnection
            // token, so a plain and a manual disconnection are keyed together.
            TaskManager.ExecuteBackground(OnceToken.MobileDisconnection, Disconnect);
        }

        /// <summary>
        /// Performs the disconnection if not already done
        /// </summary>
        public void DisconnectOnce()
        {
            TaskManager.ExecuteOnce(OnceToken.MobileDisconnection, Disconnect);
        }

        /// <summary>
        /// Disconnects in background manually if not already done
        /// </summary>
        public void BackgroundDisconnectManuallyOnce()
        {
            TaskManager.ExecuteBackground(OnceToken.MobileDisconnection, DisconnectManually);
        }

        /// <summary>
        /// Performs the manual disconnection if not already done
        /// </summary>
        public void DisconnectManuallyOnce()
        {
            TaskManager.ExecuteOnce(OnceToken.MobileDisconnection, DisconnectManually);
        }

        /// <summary>
        /// Disconnects in background manually if not already done
        /// </summary>
        public void BackgroundDisconnectManuallyIfConnectedOnce()
        {
            TaskManager.ExecuteBackground(OnceToken.MobileDisconnection, DisconnectManuallyIfConnected);
        }

        /// <summary>
        /// Performs the manual disconnection if not already done
        /// </summary>
        public void DisconnectManuallyIfConnectedOnce()
        {
            TaskManager.ExecuteOnce(OnceToken.MobileDisconnection, DisconnectManuallyIfConnected);
        }

        /// <summary>
        /// Performs the auto connect mode switch in background if not already done
        /// </summary>
        public void BackgroundSwitchAutoConnectModeOnce()
        {
            // Both auto connect switch entry points share one token, separate from the connection
            // and disconnection tokens.
            TaskManager.ExecuteBackground(OnceToken.MobileAutoConnectMode, SwitchAutoConnectMode);
        }

        /// <summary>
        /// Performs the auto connect mode switch if not already done
        /// </summary>
        public void SwitchAutoConnectModeOnce()
        {
            TaskManager.ExecuteOnce(OnceToken.MobileAutoConnectMode, SwitchAutoConnectMode);
        }

        /// <summary>
        /// Performs the wifi access mode switch in background if not already done
        /// </summary>
        public void BackgroundSwitchWifiAccessModeOnce()
        {
            TaskManager.ExecuteBackground(OnceToken.MobileWifiAccessMode, SwitchWifiAccessMode);
        }

        /// <summary>
        /// Performs the wifi access mode switch if not already done
        /// </summary>
        public void SwitchWifiAccessModeOnce()
        {
            TaskManager.ExecuteOnce(OnceToken.MobileWifiAccessMode, SwitchWifiAccessMode);
        }

        /// <summary>
        /// Determines whether a disconnection from the mobile connection should be performed
        /// </summary>
        /// <returns>True if disconnection should be performed; false otherwise</returns>
        private bool CanDisconnect()
        {
            // With no SIM ready the answer is always no, and the user is not asked anything.
            if (!DongleService.SimService.IsSimReady)
            {
                return false;
            }

            // In auto connect mode the user must agree to switch to manual first; declining
            // cancels the disconnection. This check therefore has a side effect: a yes flips the
            // mode before returning true.
            if (DongleService.IsAutoConnect())
            {
                if (NotificationHandler.Ask(null, WindowIdentifiers.DefaultAsk, GlobalResources.SwitchToManualOnDisconnection, true))
                {
                    // Called directly rather than through the once token, so it runs on the
                    // caller's thread inside the check.
                    SwitchAutoConnectMode();
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Disconnects manually and stops auto switch
        /// </summary>
        public void DisconnectManually()
        {
            // Disconnect first
            Disconnect();
            // Stop switcher
            ConnectionSwitcher.Stop();
        }

        /// <summary>
        /// Switches auto connect mode
        /// </summary>
        private void SwitchAutoConnectMode()
        {
            DongleService.SwitchAutoConnectMode();
        }

        /// <summary>
        /// Switches wifi access mode
        /// </summary>
        private void SwitchWifiAccessMode()
        {
            DongleService.SwitchWifiAccessActivationMode();
        }

        /// <summary>
        /// Determines whether the mobile connection is made over wifi
        /// </summary>
        /// <returns>True if the connection is made over wifi</returns>
        public bool IsMobileOverWiFi()
        {
            return IsMobileOverWiFi(DongleService.CurrentDongle);
        }

        /// <summary>
        /// Determines whether the mobile connection is made over wifi
        /// </summary>
        /// <param name="dongle">dongle</param>
        /// <returns>True if the connection is made over wifi</returns>
        private bool IsMobileOverWiFi(CompositeDevice dongle)
        {
            // A missing main wifi connection or a missing dongle both mean the mobile link cannot
            // be over wifi.
            WifiConnection wifiConnection = WifiViewModel.WifiService.MainConnection;
            if (wifiConnection == null || dongle == null)
            {
                return false;
            }

            // Only dongles whose first network card is a wifi device can ride on the wifi; a
            // cellular card makes the cast yield null and the result false.
            WifiDeviceInfo wifiDevice = dongle.FirstNetworkCard as WifiDeviceInfo;

            return wifiDevice != null && wifiConnection.Equals(wifiDevice.Network);
        }

        /// <summary>
        /// Tries to automatically disconnect mobile connection if allowed
        /// </summary>
        /// <param name="reason">Disconnection reason</param>
        public void TryAutoDisconnect(string reason)
        {
            // Exceptions are logged and swallowed, because this runs from event handlers where a
            // throw would reach the event source.
            try
            {
                if (CanAutoDisconnect())
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.Auto, "Disconnecting mobile due to {0}", reason);
                    // Goes through the shared disconnection token and also stops the connection
                    // switcher, so an automatic disconnection is treated like a manual one.
                    DisconnectManuallyIfConnectedOnce();
                }                
            }
            catch (Exception ex)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.Auto, "Failed to disconnect mobile due to {0}", reason);
                TraceWriter.WriteException(TraceWriterLevel.Critical, DiagnosticSwitches.Auto, ex);
            }
        }

        /// <summary>
        /// Determines whether the mobile connection can be auto disconnected
        /// </summary>
        /// <returns>True if the mobile connection can be auto disconnected; false otherwise</returns>
        private bool CanAutoDisconnect()
        {
            // Connecting and Connected both count as not disconnected, so a link still being set
            // up can be dropped too. The SIM must be ready, as for a user disconnection.
            return DongleService.CurrentDongle != null && 
                DongleService.CurrentDongle.NetworkInformation.ConnectionState != ConnectionState.Disconnected &&
                DongleService.SimService.IsSimReady;
        }

        /// <summary>
        /// Executes a dongle related action with connection bounce check (retry on failure)
        /// </summary>
        /// <param name="action">Action</param>
        /// <param name="actionType">Action type</param>
        /// <param name="errorHeader">Error header</param>
        /// <param name="onActionError">Execute this on each failure</param>
        private void ExecuteDongleActionWithRetry(Function<ActionStatus> action, ConnectivityActionType actionType, string errorHeader, Procedure onActionError = null)
        {
            // The retry count comes from settings; onActionError may be null, in which case
            // nothing extra runs on a failure.
            RetryParameters retryParameters = new RetryParameters
            {
                Action = action,
                OnActionFailed = onActionError,
                ErrorHeader = errorHeader,
                TriesCount = Properties.GlobalSettings.Default.MobileConnectionTriesCount
            };

            ConnectionManager.ExecuteDongleActionWithRetry(actionType, retryParameters);
        }

        #endregion

        #region Events & Notifications

        /// <summary>
        /// Subscribes to the events
        /// </summary>
        public void ListenEvents()
        {
            // The current property values are passed in. RemoveEvents must see the same instances,
            // or the handlers stay attached to the old services.
            ListenEvents(DongleService, AdaptersHelper, WifiViewModel.WifiService);
        }

        /// <summary>
        /// Unsubscribes from all events
        /// </summary>
        public void RemoveEvents()
        {
            RemoveEventsNotifications(DongleService, AdaptersHelper, WifiViewModel.WifiService);
        }

        /// <summary>
        /// Adds all events
        /// </summary>
        /// <param name="dongleService">Dongle service</param>
        /// <param name="adaptersHelper">Adapters helper</param>
        /// <param name="wifiService">Wifi service</param>
        private void ListenEvents(IDongleService dongleService, IAdaptersHelper adaptersHelper, IWifiService wifiService)
        {
            // Null services are skipped silently. For the dongle service the chain down to
            // SimService.SimHelper.CurrentInfo and DevicesService is dereferenced without checks.
            if (dongleService != null)
            {
                // Dongle service events
                dongleService.Connecting += DongleService_Connecting;
                dongleService.CurrentDongleChanged += dongleService_CurrentDongleChanged;
                dongleService.Connected += dongleService_Connected;
                dongleService.Disconnected += dongleService_Disconnected;
                dongleService.SimService.SimHelper.CurrentInfo.WifiAccessActivationChanged += dongleService_WifiAccessActivationChanged;
                dongleService.DevicesService.DevicesListUpdated += DevicesService_DevicesListUpdated;
                dongleService.ActivatingWifiAccessMode += dongleService_ActivatingWifiAccessMode;
            }

            if (adaptersHelper != null)
            {
                // Adapter service events
                adaptersHelper.RoutesChanged += AdaptersHelper_RoutesChanged;
            }

            if (wifiService != null)
            {
                // Wifi service events
                wifiService.Connected += wifiService_Connected;
                wifiService.Disconnecting += wifiService_Disconnecting;
            }
        }

        /// <summary>
        /// Removes all events
        /// </summary>
        /// <param name="dongleService">Dongle service</param>
        /// <param name="adaptersHelper">Adapters helper</param>
        /// <param name="wifiService">Wifi service</param>
        private void RemoveEventsNotifications(IDongleService dongleService, IAdaptersHelper adaptersHelper, IWifiService wifiService)
        {
            if (dongleService != null)
            {
                // Dongle service events
                dongleService.Connecting -= DongleService_Connecting;                
                dongleService.CurrentDongleChanged -= dongleService_CurrentDongleChanged;
                dongleService.Connected -= dongleService_Connected;
                dongleService.Disconnected -= dongleService_Disconnected;
                // Must mirror the subscription chain exactly; if CurrentInfo was replaced since
                // ListenEvents, the handler stays on the old object.
                dongleService.SimService.SimHelper.CurrentInfo.WifiAccessActivationChanged -= dongleService_WifiAccessActivationChanged;
                dongleService.DevicesService.DevicesListUpdated -= DevicesService_DevicesListUpdated;
                dongleService.ActivatingWifiAccessMode -= dongleService_ActivatingWifiAccessMode;
            }

            if (adaptersHelper != null)
            {
                // Adapter service events
                adaptersHelper.RoutesChanged -= AdaptersHelper_RoutesChanged;
            }

            if (wifiService != null)
            {
                // Wifi service events
                wifiService.Connected -= wifiService_Connected;
                wifiService.Disconnecting -= wifiService_Disconnecting;
            }
        }

        /// <summary>
        /// Wifi connection event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void wifiService_Connected(object sender, ConnectionEventArgs<WifiProfile> e)
        {
            // Uses the same HandlingCaptivePortal token and quick refresh delay as the routes
            // handler, so wifi and route events are scheduled under one key.
            if (DongleService.DevicesService.Devices.Count > 0)
            {
                // Quick refresh here, we'd like captive portals to be available asap, even it's not mandatory within one minute
                TaskManager.ExecuteLatest(Properties.GlobalSettings.Default.CaptivePortalQuickRefresh, OnceToken.HandlingCaptivePortal, HandleCaptivePortalsAfterWifiConnected);
            }
        }

        /// <summary>
        /// Captive portal handling after wifi connection
        /// </summary>
        private void HandleCaptivePortalsAfterWifiConnected()
        {
            TraceWriter.WriteLine(TraceWriterLevel.Critical, DiagnosticSwitches.Auto, "Refresh captive portals due to wifi connection");
            // Every device is handled, not only the current dongle, since joining a wifi can
            // affect any adapter.
            DongleService.DevicesService.Devices.ForEach(TryHandleCaptivePortals);
        }

        /// <summary>
        /// Routes changed event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void AdaptersHelper_RoutesChanged(object sender, EventArgs e)
        {
            if (DongleService.DevicesService.Devices.Count > 0)
            {
                // Quick refresh here, we'd like captive portals to be available asap, even it's not mandatory within one minute
                TaskManager.ExecuteLatest(Properties.GlobalSettings.Default.CaptivePortalQuickRefresh, OnceToken.HandlingCaptivePortal, HandleCaptivePortalsAfterRoutesChanged);                
            }
        }

        /// <summary>
        /// Captive portal handling after routes changes
        /// </summary>
        private void HandleCaptivePortalsAfterRoutesChanged()
        {
            TraceWriter.WriteLine(TraceWriterLevel.Critical, DiagnosticSwitches.Auto, "Refresh captive portals due to routes changes");            
            DongleService.DevicesService.Devices.ForEach(TryHandleCaptivePortals);
        }

        /// <summary>
        /// Dongle connecting event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void DongleService_Connecting(object sender, EventArgs e)
        {
            // Only when the setting is on; the skip flag lets the WT wifi be kept while the mobile
            // link comes up.
            if (Properties.AutoSettings.Default.DisconnectWifiOnMobileConnection)
            {
                // Disconnect wifi automatically
                WifiViewModel.TryAutoDisconnect(
                    Properties.AutoSettings.Default.SkipWTDisconnectionOnMobileConnection,
                    true,
                    "mobile connection");
            }
        }

        /// <summary>
        /// Wifi WT access activation event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void dongleService_ActivatingWifiAccessMode(object sender, ElementEventArgs<bool> e)
        {
            // Reacts only to deactivation (Element is false), and only when the mobile link
            // actually runs over the main wifi.
            if (Properties.AutoSettings.Default.DisconnectMobileOnWifiWTDisconnection && !e.Element && IsMobileOverWiFi())
            {
                // Disconnect mobile automatically
                TryAutoDisconnect("WT WiFi Access deactivation");
            }
        }

        /// <summary>
        /// Wifi disconnecting
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void wifiService_Disconnecting(object sender, ElementEventArgs<WifiProfile> e)
        {
            // Checked while wifi is disconnecting, when the main wifi connection can still be
            // compared with the dongle's network.
            if (Properties.AutoSettings.Default.DisconnectMobileOnWifiWTDisconnection && IsMobileOverWiFi())
            {
                // Disconnect mobile automatically
                TryAutoDisconnect("WT WiFi disconnecting");
            }
        }

        /// <summary>
        /// Current dongle changed event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        void dongleService_CurrentDongleChanged(object sender, ElementEventArgs<CompositeDevice> e)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Critical, DiagnosticSwitches.Auto, "Refresh captive portals due to current dongle changes");
            // The dongle from the event may be null; TryHandleCaptivePortals returns early in that
            // case.
            TryHandleCaptivePortals(e.Element);
        }

        /// <summary>
        /// Disconnection event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        void dongleService_Disconnected(object sender, ElementEventArgs<CompositeDevice> e)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Critical, DiagnosticSwitches.Auto, "Refresh captive portals due to disconnection event");
            TryHandleCaptivePortals(e.Element);
        }        

        /// <summary>
        /// Connection event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        void dongleService_Connected(object sender, ElementEventArgs<CompositeDevice> e)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Critical, DiagnosticSwitches.Auto, "Refresh captive portals due to connection event");
            TryHandleCaptivePortals(e.Element);
        }

        /// <summary>
        /// Devices list has been updated
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void DevicesService_DevicesListUpdated(object sender, EventArgs e)
        {
            // An empty device list does nothing; unlike the wifi and routes handlers this runs at
            // once, with no delay.
            if (DongleService.DevicesService.Devices.Count > 0)
            {
                TraceWriter.WriteLine(TraceWriterLevel.Critical, DiagnosticSwitches.Auto, "Refresh captive portals due to devices list updates");                
                DongleService.DevicesService.Devices.ForEach(TryHandleCaptivePortals);                
            }
        }

        /// <summary>
        /// Wifi access activation mode has changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        void dongleService_WifiAccessActivationChanged(object sender, EventArgs e)
        {
            // Delayed through ExecuteLatest with its own token and configured delay; the
            // conditions are checked again in the callback because they may change meanwhile.
            if (Properties.GlobalSettings.Default.AskWebTrotterWifiDeactivation && DongleService.SimService.SimHelper.SupportsWifiAccess)
            {
                TaskManager.ExecuteLatest(
                    Properties.GlobalSettings.Default.WifiAccessWebTrotterCheckDelay,
                    OnceToken.WifiAccessWebTrotterCheck,
                    CheckWifiAccessForUsbWebTrotter);
            }
        }

        /// <summary>
        /// Checks wifi access for USB Web Trotter
        /// </summary>
        private void CheckWifiAccessForUsbWebTrotter()
        {
            // The popup needs wifi access support, a link that is not over wifi access, and
            // activation explicitly true.
            if (DongleService.SimService.SimHelper.SupportsWifiAccess &&
                !DongleService.SimService.SimHelper.IsOverWifiAccess &&
                DongleService.SimService.SimHelper.CurrentInfo.IsWifiAccessActivated == true)
            {
                // The user is only offered the deactivation command; nothing is turned off here.
                NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, Messages.DeactivateWifiAccessForUsbDonge, UITextRes.Disable, SimCommands.DeactivateWifiAccess);
            }
        }

        /// <summary>
        /// Shared by every captive portal path. Exceptions are logged so that one failing device
        /// does not stop the ForEach over the others.
        /// </summary>
        private void TryHandleCaptivePortals(CompositeDevice dongle)
        {
            if (dongle == null)
            {
                return;
            }

            try
            {
                if (ShouldIgnoreCaptivePortal(dongle))
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Critical, DiagnosticSwitches.Auto, "Captive portal handling ignored for dongle '{0}'", dongle.Description);
                    return;
                }

                // Only the current dongle with a connector but no virtual adapter is skipped; a
                // current dongle with no connector goes ahead.
                if (dongle == DongleService.CurrentDongle && DongleService.CurrentConnector != null && DongleService.CurrentConnector.VirtualAdapter == null)
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Critical, DiagnosticSwitches.Auto, "Captive portal handling ignored for dongle '{0}' because virtual adapter is null", dongle.Description);
                    return;
                }

                HandleValidCaptivePortals(dongle);
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Critical, DiagnosticSwitches.Auto, ex);
            }
        }

        /// <summary>
        /// A dongle is ignored when it has no adapter, has a modem, reports a vendor id other than
        /// "12D1" (ordinal, case sensitive compare), or is a wifi dongle with no dongle wifi
        /// connection.
        /// </summary>
        private bool ShouldIgnoreCaptivePortal(CompositeDevice dongle)
        {
            // Wifi dongles keep their adapter when disconnected
            // Cellular dongles are reported as wifi dongles if detected as ready-boost
            return dongle.NetworkAdapters.Count == 0 ||
                dongle.FirstModem != null ||
                dongle.VendorId != "12D1" ||
                IsDisconnectedWifiDongle(dongle);
        }

        private bool IsDisconnectedWifiDongle(CompositeDevice dongle)
        {
            // A wifi dongle counts as disconnected when the active wifi connection is not a
            // dongle, because its adapter stays present either way.
            return IsWifiDongle(dongle) &&
                   !WifiViewModel.IsWifiConnectionADongle();
        }

        private void HandleValidCaptivePortals(CompositeDevice dongle)
        {
            // Each call gets a new id so its three trace lines can be matched, e.g. "[3]
            // Blacklisting adapter X" then "[3] Operation result is ...".
            int operationId = CaptivePortalHandlingCounter.Increment();

            // Only the first adapter is handled; ShouldIgnoreCaptivePortal has already ensured
            // there is at least one.
            Adapter adapter = dongle.NetworkAdapters[0];
            // Falls back to the dongle description when the adapter has no friendly name; used for
            // traces only.
            string adapterName = adapter.FriendlyName ?? dongle.Description;
            bool restoreCaptivePortals = ShouldRestoreCaptivePortals(dongle);

            ActionStatus status;

            // Restoring unblacklists the adapter, otherwise it is blacklisted; the status is
            // traced but never acted upon.
            if (restoreCaptivePortals)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.Auto, "[{0}] Restoring adapter {1}", operationId, adapterName);
                status = AdminAdaptersHelper.UnblacklistAdapter(adapter.Id);
            }
            else
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.Auto, "[{0}] Blacklisting adapter {1}", operationId, adapterName);
                status = AdminAdaptersHelper.BlacklistAdapter(adapter.Id);
            }

            TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.Auto, "[{0}] Operation result is {1} for {2}", operationId, status, adapterName);
        }

        /// <summary>
        /// Restores while connecting, or for any wifi dongle. Every other state, Connected included
        /// for a cellular dongle, leads to blacklisting.
        /// </summary>
        private static bool ShouldRestoreCaptivePortals(CompositeDevice dongle)
        {
            // Wifi dongles keep their adapter when disconnected
            // Cellular dongles are reported as wifi dongles if detected as ready-boost
            // Hence we check whether the dongle has been disconnected or not
            return dongle.NetworkInformation.ConnectionState == ConnectionState.Connecting || IsWifiDongle(dongle);
        }

        #endregion
    }
}
