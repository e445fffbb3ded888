/*
 * Drives Wi-Fi connect, disconnect and switch requests against WifiService and WifiAuthService,
 * and reacts to three WifiService events. Public *Once wrappers capture their argument in a lambda
 * and hand it to TaskManager under a per-action token, either through ExecuteBackground or
 * ExecuteOnce. A successful Connect, and every Disconnect of a non-null profile, raise the
 * matching manual event and then ask the service to refresh with the configured delay.
 * SwitchConnection chooses between these paths from the connection state. ListenEvents and
 * RemoveEvents attach and detach the handlers on whatever WifiService holds at the time. The
 * ProfileNeeded handler may ask the user for a key on the UI thread before a profile is created.
 */
namespace DORLATO.Dashboard.Client.ViewModel
{
    using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
    using WifiInfo = DORLATO.DashBoard.Core.BusinessEntities.WifiInfo;
    using ProfileType = DORLATO.DashBoard.Core.BusinessEntities.ProfileType;
    using WifiConnection = DORLATO.DashBoard.Core.BusinessEntities.WifiConnection;
    using DORLATO.DashBoard.Core.EventArguments;
    using DORLATO.Dashboard.Client;
    using DORLATO.Dashboard.Client.Common;
    using DORLATO.Dashboard.Client.Properties;
    using DORLATO.Dashboard.Client.Windows;
    using DORLATO.Dashboard.Core;
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.Common;
    using DORLATO.Dashboard.Core.EventArguments;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.Helpers.Specific;
    using DORLATO.Dashboard.Settings.ApplicationScope;
    using System;

    /// <summary>
    /// The four properties are plain auto-properties with no null checks, so they must be assigned
    /// before the methods that use them are called.
    /// </summary>
    internal class WifiViewModel
    {
        /// <summary>
        /// Occurs when the user requested to connect to a wlan by the user interface.
        /// </summary>
        public event EventHandler ConnectingManually;
        
        /// <summary>
        /// Occurs when the user requested to disconnect a wlan by the user interface.
        /// </summary>
        public event EventHandler DisconnectingManually;

        public IWifiService WifiService
        {
            get;
            set; 
        }

        public IWifiAuthenticatorService WifiAuthService
        {
            get; 
            set;
        }

        public MobileViewModel MobileViewModel
        {
            get;
            set;
        }

        public ITaskManager TaskManager
        {
            get;
            set;
        }

        /// <summary>
        /// Connects the specified profile in the background.
        /// No more than one task per token can be executed concurrently.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void BackgroundConnectOnce(WifiProfile profile)
        {
            // The lambda captures profile, so the connection uses the object passed here even
            // though it runs later.
            Procedure action = () => Connect(profile);
            TaskManager.ExecuteBackground(OnceToken.WifiConnection, action);
        }
        
        /// <summary>
        /// If no task was executed with OnceToken.WifiConnection as action token before,
        /// connects the specified profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void ConnectOnce(WifiProfile profile)
        {
            Procedure action = () => Connect(profile);
            TaskManager.ExecuteOnce(OnceToken.WifiConnection, action);
        }
        
        /// <summary>
        /// Disconnects the specified profile in the background.
        /// No more than one task per token can be executed concurrently.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void BackgroundDisconnectOnce(WifiProfile profile)
        {
            // Disconnection has its own token, separate from connection and switching.
            Procedure action = () => Disconnect(profile);
            TaskManager.ExecuteBackground(OnceToken.WifiDisconnection, action);
        }
        
        /// <summary>
        /// If no task was executed with OnceToken.WifiDisconnection as action token before,
        /// disconnects the specified profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void DisconnectOnce(WifiProfile profile)
        {
            Procedure action = () => Disconnect(profile);
            TaskManager.ExecuteOnce(OnceToken.WifiDisconnection, action);
        }
        
        /// <summary>
        /// Authenticates or disconnects the specified profile in the background.
        /// No more than one task can be executed concurrently.
        /// </summary>
        /// <param name="wifiInfo">The wifi info.</param>
        public void BackgroundSwitchConnectionOnce(WifiInfo wifiInfo)
        {
            Procedure action = () => SwitchConnection(wifiInfo);
            TaskManager.ExecuteBackground(OnceToken.WifiSwitch, action);
        }
        
        /// <summary>
        /// If no task was executed with OnceToken.WifiSwitch as action token before,
        /// authenticates or disconnects the specified profile.
        /// </summary>
        /// <param name="wifiInfo">The wlan.</param>
        public void SwitchConnectionOnce(WifiInfo wifiInfo)
        {
            Procedure action = () => SwitchConnection(wifiInfo);
            TaskManager.ExecuteOnce(OnceToken.WifiSwitch, action);
        }

        /// <summary>
        /// Connects the specified profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void Connect(WifiProfile profile)
        {
            ActionStatus result = WifiService.Connect(profile);
            // Any status other than Success is ignored silently: no event is raised and no refresh
            // is requested.
            if (result == ActionStatus.Success)
            {
                OnConnectingManually();
                WifiService.Refresh(GlobalSettings.Default.NetworkConnectionRefresh);
            }
        }

        /// <summary>
        /// Disconnects the specified profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void Disconnect(WifiProfile profile)
        {
            // A null profile returns before any log-off, event or refresh.
            if (profile == null)
            {
                return;
            }

            // An authenticated session is ended before the link is dropped, so log-off happens
            // while the connection still exists.
            if (WifiAuthService.IsAuthenticated)
            {
                WifiAuthService.LogOff();
            }

            // Unlike Connect, the return value is not checked, so the event and refresh follow
            // whatever the service reports.
            WifiService.Disconnect(profile);
            OnDisconnectingManually();
            WifiService.Refresh(GlobalSettings.Default.NetworkConnectionRefresh);
        }

        /// <summary>
        /// Switches the actual network connection by:
        /// * Establishing the network connection if it's not connected.
        /// * Authenticating the network connection if needed.
        /// * Disconnecting the network connection if it's connected.
        /// </summary>
        /// <param name="wifiInfo">The wlan.</param>
        public void SwitchConnection(WifiInfo wifiInfo)
        {
            // Order matters. A disconnected network is connected; a connected one that is still
            // authenticating is re-authenticated instead of being dropped; anything else is
            // disconnected.
            if (wifiInfo.ConnectionState == ConnectionState.Disconnected)
            {
                Connect(wifiInfo);
            }
            else if (NeedAuthentication(wifiInfo))
            {
                WifiAuthService.Refresh();
            }
            else
            {
                Disconnect(wifiInfo);
            }
        }
        /// <summary>
        /// skipWifiDongle asks for a check, and its value is replaced by the check's result. For
        /// example, (true, false) with a WebTrotter main connection logs a warning and keeps the
        /// connection, while (false, any) disconnects without checking. Exceptions are traced and
        /// not rethrown.
        /// </summary>
        public void TryAutoDisconnect(bool skipWifiDongle, bool checkIfMobileIsOverWifi, string reason)
        {
            // The main connection is read once, so the SSID in the traces and the disconnected
            // object are the same even if the service changes meanwhile.
            WifiConnection wifiConnection = WifiService.MainConnection;
            if (wifiConnection == null)
            {
                return;
            }

            try
            {
                if (skipWifiDongle)
                {
                    if (checkIfMobileIsOverWifi)
                    {
                        // When checkIfMobileIsOverWifi is set, the mobile view model decides
                        // instead of the profile-type check.
                        skipWifiDongle = this.MobileViewModel.IsMobileOverWiFi();
                    }
                    else
                    {
                        skipWifiDongle = this.IsWifiConnectionADongle();
                    }
                }

                if (skipWifiDongle)
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.Auto, "Disconnecting {0} due to {1} was not executed, because it's a Web Trotter", wifiConnection.Ssid, reason);
                }
                else
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.Auto, "Disconnecting {0} due to {1}", wifiConnection.Ssid, reason);
                    this.Disconnect(wifiConnection);
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.Auto, "Failed to disconnect {0} due to {1}", wifiConnection.Ssid, reason);
                TraceWriter.WriteException(TraceWriterLevel.Fatal, DiagnosticSwitches.Auto, ex);
            }
        }
        public bool IsWifiConnectionADongle()
        {
            WifiConnection connection = WifiService.MainConnection;
            // True only when a main connection exists and its profile type is WebTrotter.
            return connection != null && connection.ProfileType == ProfileType.WebTrotter;
        }
        public void ListenEvents()
        {
            ListenEvents(WifiService);
        }

        public void RemoveEvents()
        {
            RemoveEventsNotifications(WifiService);
        }

        /// <summary>
        /// Detaches the same three handlers ListenEvents attaches; it must see the same WifiService
        /// instance to take effect.
        /// </summary>
        private void RemoveEventsNotifications(IWifiService wifiService)
        {
            if (wifiService != null)
            {
                wifiService.ConnectionForbidden -= WifiService_ConnectionForbidden;
                wifiService.Connecting -= WifiService_Connecting;
                wifiService.ProfileNeeded -= WifiService_ProfileNeeded;
            }
        }

        private void ListenEvents(IWifiService wifiService)
        {
            if (wifiService != null)
            {
                wifiService.ConnectionForbidden += WifiService_ConnectionForbidden;
                wifiService.Connecting += WifiService_Connecting;
                wifiService.ProfileNeeded += WifiService_ProfileNeeded;
            }
        }

        private void WifiService_ProfileNeeded(object sender, CancelElementEventArgs<WifiProfile> e)
        {
            // The clone is changed and used for creation, so the event's element stays untouched
            // unless creation succeeds.
            WifiInfo wlan = (WifiInfo)e.Element.Clone();
            wlan.ProfileName = wlan.Ssid;
            string key = null;
            // A key is requested for secured networks and for an empty SSID. The editor runs
            // through InvokeInUI because it is modal UI, and a null key means the user cancelled.
            // An open network with an SSID skips the editor and is created with a null key.
            if (wlan.IsSecurityEnabled || string.IsNullOrEmpty(wlan.Ssid))
            {
                key = WifiService.TaskManager.InvokeInUI(() => ReadProfileKey(wlan));
                if (key == null)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // A failed creation cancels the event, so the caller gets no profile.
            bool created = WifiService.CreateProfile(wlan, key);
            if (!created)
            {
                e.Cancel = true;
                return;
            }

            // The original element receives the new profile name before Element is replaced by the
            // clone that was created.
            e.Element.ProfileName = wlan.ProfileName;
            e.Element = wlan;
        }

        private void WifiService_Connecting(object sender, EventArgs e)
        {
            // Starting a Wi-Fi connection can first drop the mobile connection, depending on this
            // setting.
            if (AutoSettings.Default.DisconnectMobileOnWifiConnection)
            {
                this.MobileViewModel.TryAutoDisconnect("WiFi connection");
            }
            // Only args carrying a WifiProfile can trigger log-off. The session is ended when it
            // belongs to a different connection than the one being connected.
            var eventArgs = e as ElementEventArgs<WifiProfile>;
            if (eventArgs != null 
                && WifiAuthService.IsAuthenticated
                && !eventArgs.Element.Equals(WifiAuthService.Connection))
            {
                WifiAuthService.LogOff();
            }
        }

        private void WifiService_ConnectionForbidden(object sender, ElementEventArgs<WifiProfile> e)
        {
            // The message text is looked up in the Wi-Fi configuration resources using the
            // element's Forbidden value as the key, then formatted and shown as a notification.
            string messageFormat = Root.UICultureHelper.GetResourceString(SharedResourcesNames.Default.WifiConfiguration, e.Element.ConnectionInfo.Forbidden);
            var message = Root.NotificationHandler.FormatText(messageFormat);
            Root.NotificationHandler.Inform(null, WindowIdentifiers.Default, message);
        }

        private string ReadProfileKey(WifiProfile profile)
        {
            // A missing auto-connect flag is filled from the helper's default for the profile
            // type, so the editor has a value to show.
            if (profile.IsAutoConnect == null)
            {
                profile.IsAutoConnect = WifiService.WifiHelper.IsAutoConnect(profile.ProfileType);
            }

            ProfileEditor editor = new ProfileEditor();
            editor.Profile = profile;
            // An empty SSID opens the editor in new-profile mode.
            editor.IsNewProfile = string.IsNullOrEmpty(profile.Ssid);
            // A cancelled dialog returns null, which ProfileNeeded treats as a cancel.
            if (!editor.ShowModal())
            {
                return null;
            }
            return editor.Key;
        }

        private static bool NeedAuthentication(WifiInfo wifiInfo)
        {
            // All four conditions are required: a related connection that is authenticating, plus
            // connection info that supports authentication.
            return wifiInfo.RelatedConnection != null
                && wifiInfo.RelatedConnection.AuthenticationState == ConnectionState.Authenticating
                && wifiInfo.ConnectionInfo != null
                && wifiInfo.ConnectionInfo.SupportsAuthentication;
        }

        private void OnConnectingManually()
        {
            // Copying the delegate to a local keeps the null check and the call consistent even if
            // the last subscriber detaches in between.
            var handler = ConnectingManually;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnDisconnectingManually()
        {
            var handler = DisconnectingManually;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
