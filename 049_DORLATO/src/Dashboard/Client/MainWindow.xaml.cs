using DORLATO.DashBoard.Client.Properties;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Core.Messages;
using DORLATO.DashBoard.Interop;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        event EventHandler closingAccepted;
        ConnectionProgressWindow connectionProgressWindow;

        public bool CloseSilently { get; set; }

        public System.Windows.Forms.NotifyIcon NotifyIcon { get; private set; }
        
        public IList<IPlugin> Plugins { get; private set; }

        public MainWindow()
        {
            // Becoming the main window before InitializeComponent lets dialogs opened during
            // construction find their owner.
            Application.Current.MainWindow = this;
            // Exceptions are decorated before display, so users see readable text instead of raw
            // exception messages.
            Root.NotificationHandler.ExceptionShowing += NotificationHandler_ExceptionShowing;

            this.InitializeComponent();
            this.NotifyIcon = (System.Windows.Forms.NotifyIcon)this.Resources["notifyIcon"];
            this.UpdateNotifyIcon();
        }

        private void MainService_PinNeeded(object sender, Core.EventArguments.PasswordNeededEventArgs e)
        {
            // Invoke returns false when the prompt could not run on the UI thread. The request is
            // then cancelled so the SIM service does not wait for a password that will never come.
            if (!Invoke(new Action<Core.EventArguments.PasswordNeededEventArgs>(this.OnPasswordNeeded), e))
            {
                e.Cancel = true;
            }
        }

        private void SimService_PasswordFailed(object sender, Core.EventArguments.PasswordNeededEventArgs e)
        {
            switch (e.Info.State)
            {
                case SimLockState.PinRequired:
                    Root.NotificationHandler.Warn(Properties.Resources.BadPinCode);
                    break;
                case SimLockState.PukRequired:
                    Root.NotificationHandler.Warn(Properties.Resources.BadPukCode);
                    break;
            }

            // A wrong code only raises a warning. The request is left uncancelled, so the SIM
            // service may keep prompting, and the PIN or PUK dialog can come back.
            e.Cancel = false;
        }

        private void SimService_PinEdited(object sender, Core.EventArguments.ElementEventArgs<PinAction> e)
        {
            var currentInfo = Services.Connection3GService.SimService.SimRepositoriesService.Current;

            // Warnings are used only when the current SIM's offer asks for them. Otherwise an
            // informational message is shown.
            bool warn = currentInfo?.OfferInfo != null && currentInfo.OfferInfo.WarnOnPinChange;
            string msg;
            if (warn)
            {
                msg = GetPinWarningMessage(e.Element);
            }
            else
            {
                msg = GetPinInfoMessage(e.Element);
            }

            // An empty or missing message, for example with no operator configuration loaded,
            // shows nothing.
            if (String.IsNullOrEmpty(msg))
            {
                return;
            }

            object displayedMessage = Root.NotificationHandler.FormatText(msg);
            if (warn)
            {
                Root.NotificationHandler.Warn(displayedMessage);
            }
            else
            {
                Root.NotificationHandler.Inform(displayedMessage);
            }
        }

        private string GetPinWarningMessage(PinAction action)
        {
            var opConf = Services.OperatorConfigurationService.Current;
            if (opConf == null)
            {
                return null;
            }
            switch (action)
            {
                case PinAction.CancelDelay:
                    return opConf.Messages.PinUnlockWarning;
                case PinAction.EditCode:
                    return opConf.Messages.PinModificationWarning;
                case PinAction.Enable:
                    return opConf.Messages.PinActivateWarning;
                case PinAction.Disable:
                    return opConf.Messages.PinDeactivateWarning;
                default:
                    return null;
            }
        }

        private string GetPinInfoMessage(PinAction action)
        {
            var opConf = Services.OperatorConfigurationService.Current;
            if (opConf == null)
            {
                return null;
            }
            switch (action)
            {
                case PinAction.CancelDelay:
                    return opConf.Messages.PinUnlockMessage;
                case PinAction.EditCode:
                    return opConf.Messages.PinModificationMessage;
                case PinAction.Enable:
                    return opConf.Messages.PinActivateMessage;
                case PinAction.Disable:
                    return opConf.Messages.PinDeactivateMessage;
                default:
                    return null;
            }
        }

        public event EventHandler ClosingAccepted
        {
            add { this.closingAccepted += value; }
            remove { this.closingAccepted -= value; }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While Services is null nothing can be connected, so the window closes without
            // asking. CloseSilently is set on resume and before a self-update, and it skips the
            // dialog there too.
            if (this.Services == null || this.CloseSilently || this.ConfirmClose())
            {
                // Subscribers are told only once the close is accepted. A cancelled close never
                // raises ClosingAccepted.
                if (this.closingAccepted != null)
                {
                    this.closingAccepted(this, EventArgs.Empty);
                }
            }
            else
            {
                // Cancelling here keeps the window and the services alive after the user declines.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Confirms the close.
        /// </summary>
        private bool ConfirmClose()
        {
            string hostToCheck;

            var device = Services.Connection3GService.DefaultDevice;
            if (device != null && device.ConnectionState != ConnectionState.Disconnected)
            {
                hostToCheck = Properties.Resources.CloseConfirmationWhenConnected;
            }
            else
            {
                hostToCheck = Properties.Resources.CloseConfirmation;
            }
            return Root.NotificationHandler.Ask(hostToCheck, false);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The single-instance handlers are detached so a second launch no longer targets this
            // closed window.
            Services.SingleInstanceService.AskClose -= SingleInstanceService_AskClose;
            Services.SingleInstanceService.AskShow -= SingleInstanceService_AskShow;

            this.NotifyIcon.Visible = false;
        }

        private void Services_Switching(object sender, Core.EventArguments.SwitchEventArgs e)
        {
            string msg;
            switch (e.SwitchType)
            {
                case SwitchType.ToWifi:
                    msg = Properties.Resources.SwitchToWifi;
                    break;
                case SwitchType.To3G:
                    msg = Properties.Resources.SwitchTo3G;
                    break;
                default:
                    return;
            }

            // The user's answer is written into e.Cancel inside the UI-thread delegate. The
            // switcher reads the flag from the same args object, so a "no" vetoes the switch.
            Invoke(new Procedure(() => e.Cancel = !Root.NotificationHandler.Ask(msg, true, true)));
        }

        private void Services_SwitchAccepted(object sender, Core.EventArguments.SwitchEventArgs e)
        {
            // Only To3G connects. Every other accepted switch type drops the 3G link.
            if (e.SwitchType == SwitchType.To3G)
            {
                Connect3GOnce();
                return;
            }
            this.Disconnect3GOnce();            
        }

        private void NotificationHandler_ExceptionShowing(object sender, Core.EventArguments.ElementEventArgs<object> e)
        {
            e.Element = ExceptionsDecorator.GetDecorated(e.Element as Exception);
            e.Handled = true;
        }

        private void OnPasswordNeeded(Core.EventArguments.PasswordNeededEventArgs e)
        {
            try
            {
                switch (e.Info.State)
                {
                    case SimLockState.PinRequired:
                        this.EnterPin(e);
                        break;
                    case SimLockState.PukRequired:
                        this.UnlockPin(e);
                        break;
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteLine(DiagnosticSwitches.PasswordActions, "Password needed error : " + ex.Message);
                // The error is rethrown after tracing, so the caller still sees the failure.
                throw;
            }
        }

        private void EnterPin(Core.EventArguments.PasswordNeededEventArgs e)
        {
            PasswordWindow window = new PasswordWindow
            {
                Connection3GService = this.Services.Connection3GService,
                PinInfo = e.Info,
            };
            // Dismissing the dialog cancels the request, and the password is set only on
            // confirmation.
            e.Cancel = !window.ShowModal();
            if (!e.Cancel)
            {
                e.Password = window.Password;
            }
        }

        private void UnlockPin(Core.EventArguments.PasswordNeededEventArgs e)
        {
            PasswordModificationWindow window = new PasswordModificationWindow
            {
                Connection3GService = this.Services.Connection3GService,
                PinInfo = e.Info,
                RequiresPuk = true
            };
            // The PUK dialog returns the PUK as the old password and the new PIN as the password.
            if (window.ShowModal())
            {
                e.OldPassword = window.OldPassword;
                e.Password = window.NewPassword;
            }
            else
            {
                e.Cancel = true;
            }
        }

        public void InitializeServicesEvents()
        {
            TraceWriter.WriteLine(DiagnosticSwitches.BaseService, "Attaching to Services Events");

            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            Services.Connection3GService.SimService.PasswordNeeded += this.MainService_PinNeeded;
            Services.Connection3GService.SimService.PasswordFailed += this.SimService_PasswordFailed;
            Services.Connection3GService.SimService.PinEdited += this.SimService_PinEdited;
            Services.ConnectionSwitcher.Switching += this.Services_Switching;
            Services.ConnectionSwitcher.SwitchAccepted += this.Services_SwitchAccepted;
            Services.Connection3GService.ConnectionStateChanged += this.RasService_ConnectionStateChanged;

            Services.SimRegistrationStatesWatcher.TimeoutOccured += RegistrationStatesWatcher_TimeoutOccured;
            Services.Connection3GService.SimService.SmsStoreService.SmsNotification += this.SmsStoreService_SmsNotification;
            Services.Connection3GService.SimService.SmsStoreService.WarnSms += SmsStoreService_WarnSms;
            Services.Connection3GService.SimService.SmsStoreService.UnsentSms += this.SmsStoreService_UnsentSms;

            Services.Connection3GService.SimService.RasNetworkInfoService.RegistrationStateChanged += this.RasNetworkInfoService_RegistrationStateChanged;

            Services.Connection3GService.DeviceReloadOverflow += Connection3GService_DeviceReloadOverflow;

            Services.ApplicationUpdaterService.NewVersionFound += this.UpdaterService_NewVersionFound;
            Services.ApplicationUpdaterService.DownloadingFile += this.ApplicationUpdaterService_DownloadingFile;
            Services.ApplicationUpdaterService.UpdateEnded += this.ApplicationUpdaterService_UpdateEnded;

            Services.ApplicationUpdaterService.InstallApplication += this.UpdaterService_InstallApplication;

            Services.SingleInstanceService.AskClose += SingleInstanceService_AskClose;
            Services.SingleInstanceService.AskShow += SingleInstanceService_AskShow;

            Services.DevicesService.DevicesListUpdated += DevicesService_DevicesListUpdated;

            Services.Connection3GService.SimService.SimHelper.IsImsiReady += SimHelper_IsImsiReady;

            Services.Connection3GService.RasService.ErrorOccured += RasService_ErrorOccured;

            TraceWriter.WriteLine(DiagnosticSwitches.BaseService, "Attached to Services Events");
        }

        private void RasService_ErrorOccured(object sender, Core.EventArguments.ElementEventArgs<Core.Exceptions.RasException> e)
        {
            // RAS error 734 gets its own warning only while the default device is roaming. In
            // every other case it stays unhandled, and other handlers or the default reporting
            // apply.
            if (e.Element.ErrorCode == 734 &&
                Services.Connection3GService.DefaultDevice != null &&
                Services.Connection3GService.DefaultDevice.NetworkInformation.IsRoaming)
            {
                Root.NotificationHandler.Warn(Properties.Resources.Ras734);
                e.Handled = true;
            }
        }

        private void SimHelper_IsImsiReady(object sender, EventArgs e)
        {
            var op = Services.Connection3GService.SimService.SimHelper.CurrentInfo.OwnerOperator;
            // The operator configuration is reselected and saved only when the SIM's owner
            // operator differs from the one stored last. Reinserting the same SIM therefore costs
            // no reload.
            if (Settings.Default.LatestOperator != op)
            {
                Services.OperatorConfigurationService.Select(op);
                Settings.Default.LatestOperator = op;
                Settings.Default.Save();
            }
        }

        private void Connection3GService_DeviceReloadOverflow(object sender, EventArgs e)
        {
            Root.NotificationHandler.Popup(Properties.Resources.ErrorsOverflow);
        }

        public void RegistrationStatesWatcher_TimeoutOccured(object sender, Core.EventArguments.ElementEventArgs<RegistrationState> e)
        {
            Root.NotificationHandler.Popup(e.Element);
        }

        private void RasNetworkInfoService_RegistrationStateChanged(object sender, Core.EventArguments.ElementEventArgs<RasNetworkInformation> e)
        {
            if (e.Element.IsRegistred)
            {
                var smsStoreService = Services.Connection3GService.SimService.SmsStoreService;
                // The resend runs in the background under a once-token. Repeated registration
                // events while a resend is pending should not stack up prompts.
                TaskManager.ExecuteBackground(OnceToken.ResendSms, () => ResendOutboxSms(smsStoreService));
            }
        }

        /// <summary>
        /// Resends the outbox SMS.
        /// </summary>
        /// <param name="smsStoreService">The SMS store service.</param>
        private void ResendOutboxSms(ISmsStoreService smsStoreService)
        {
            // With no current SIM repository there is no outbox to read, so nothing is offered.
            if (smsStoreService.SimRepositoriesService.Current == null)
            {
                return;
            }
            Collection<Sms> sendigSmsCollection = smsStoreService.SimRepositoriesService.Current.SmsStore.Outbox.SmsCollection;
            if (sendigSmsCollection.Count > 0)
            {
                string prompt;
                // A single SMS gets its own wording. For more than one, the count is put into the
                // text, for example "3" for three pending messages.
                if (sendigSmsCollection.Count == 1)
                {
                    prompt = Properties.Resources.ResendOneSms;
                }
                else
                {
                    prompt = String.Format(Properties.Resources.ResendManySms, sendigSmsCollection.Count);
                }

                if (Root.NotificationHandler.PopupAsk(prompt, Properties.Resources.ResendLinkText))
                {
                    // Walking from the last index down keeps the remaining indices valid if
                    // sending removes an item from the outbox.
                    for (int i = sendigSmsCollection.Count - 1; i >= 0; i--)
                    {
                        smsStoreService.SendSms(sendigSmsCollection[i]);
                    }
                }
            }
        }

        private void DevicesService_DevicesListUpdated(object sender, Core.EventArguments.ElementsChangedEventArgs<CompositeDevice> e)
        {
            // For any device not scanned and invalide, try to install it.
            foreach (var device in e.NewElements)
            {
                // The device is checked again against the live list because it may have been
                // unplugged before this handler ran. Devices already valid are not reinstalled.
                if (Services.DevicesService.Devices.Contains(device) && !device.IsValid)
                {
                    // Auto-install shares one once-token, so several invalid devices arriving
                    // together do not start parallel installs.
                    TaskManager.ExecuteBackground(OnceToken.AutoInstall, () => DriverInstallationWindow.AutoInstallDevice(device));
                }
            }
        }
                        
        private void SingleInstanceService_AskClose(object sender, CancelEventArgs e)
        {
            TaskManager.InvokeInUI(Close);
            // Cancel reports whether the close actually happened. If the user declined in
            // Window_Closing, the window is still open and the other instance is told so.
            e.Cancel = !IsClosed;
        }

        private void SingleInstanceService_AskShow(object sender, CancelEventArgs e)
        {
            TaskManager.InvokeInUI(this.ShowMainWindow);
            // A window that is already closed cannot be shown, so the request is reported as
            // refused.
            e.Cancel = IsClosed;
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Suspend:
                    // On suspend the tray icon and sounds are turned off and the services stopped.
                    // Service_Started is unhooked here because RestartServices hooks it again,
                    // which keeps a single subscription across cycles.
                    this.NotifyIcon.Visible = false;
                    Root.NotificationHandler.PlaySound = false;
                    Services.Stop();
                    Services.Started -= this.Service_Started;
                    break;

                case PowerModes.Resume:
                    this.NotifyIcon.Visible = false;
                    // After resume the window closes without the confirmation prompt.
                    this.CloseSilently = true;
                    // The restart is delayed by the StartServicesAfterResume setting, giving the
                    // modem time to come back before the services start.
                    TaskManager.ExecuteBackground(Settings.Default.StartServicesAfterResume, null, this.RestartServices);
                    break;
            }
        }

        private void RestartServices()
        {
            // The icon and sound are restored before Start, so notifications raised during startup
            // are visible and audible.
            this.NotifyIcon.Visible = true;
            Root.NotificationHandler.PlaySound = true;
            // Service_Started is hooked before Start so the first Started event is not missed.
            Services.Started += this.Service_Started;
            Services.Start();
        }

        private void UpdaterService_NewVersionFound(object sender, Core.EventArguments.VersionEventArgs<ApplicationUpdateInfo> e)
        {
            // An automatic check with auto-update enabled proceeds without asking. Manual checks
            // always ask the user.
            if (e.IsAutomatic && Settings.Default.AutoUpdate)
            {
                e.Cancel = false;
                return;
            }
            e.Cancel = !Root.NotificationHandler.Ask(e.Info);
        }

        private void ApplicationUpdaterService_DownloadingFile(object sender, Core.EventArguments.UpdateDownloadEventArgs e)
        {
            // Silent automatic updates show no download window.
            if (e.IsAutomatic && Settings.Default.AutoUpdate)
            {
                return;
            }

            Invoke(new Procedure(() => ShowDownloadProgress(e.Client)));
        }

        private static void ShowDownloadProgress(WebClient client)
        {
            DownloadWindow window = new DownloadWindow();
            window.SetClient(client);
            window.Show();
        }

        private void UpdaterService_InstallApplication(object sender, LaunchArgs e)
        {
            // The install is deferred for automatic updates. Its launch arguments are persisted in
            // UpdaterInfo and the user gets only a popup.
            if (e.IsAutomatic && Settings.Default.AutoUpdate)
            {
                Settings.Default.UpdaterInfo = e;
                Settings.Default.Save();

                Root.NotificationHandler.Popup(Properties.Resources.AutoUpdateMsg);
                return;
            }

            this.CloseSilently = true;

            // The thread is made foreground so the process is not torn down while the services
            // stop and the settings are saved.
            Thread.CurrentThread.IsBackground = false;

            Services.Stop();
            // The stored deferred update is cleared before restarting, so the same install is not
            // replayed on the next launch.
            Settings.Default.UpdaterInfo = null;
            Settings.Default.Save();

            // The restart has to run on the UI thread because it shuts the application down.
            Invoke(new Procedure(() => App.QuickRestart(e)));
        }

        private void ApplicationUpdaterService_UpdateEnded(object sender, Core.EventArguments.UpdateEventArgs<ApplicationUpdateInfo> e)
        {
            // A null args object carries no state, so nothing is reported.
            if (e == null)
            {
                return;
            }

            switch (e.State)
            {
                case UpdateState.Failed:
                    Root.NotificationHandler.Popup(Properties.Resources.NoUpdate);
                    break;
                case UpdateState.Verified:
                    Root.NotificationHandler.Popup(Properties.Resources.UpdateVerificationFailed);
                    break;
                case UpdateState.Cancelled:
                    Root.NotificationHandler.Popup(Properties.Resources.UpdateCancelled);
                    break;
            }
        }

        private void SmsStoreService_SmsNotification(object sender, Core.EventArguments.SmsNotificationEventArgs e)
        {
            Root.NotificationHandler.Popup(e);
        }

        private void SmsStoreService_WarnSms(object sender, Core.EventArguments.ElementEventArgs<Sms> e)
        {
            var opConfService = Services.OperatorConfigurationService.Current;
            string title;
            if (opConfService != null)
            {
                // The operator name goes into the title when a configuration is loaded. Without
                // one, the raw resource text is used.
                title = String.Format(Properties.Resources.SmsWarningTitle, opConfService.Name);
            }
            else
            {
                title = Properties.Resources.SmsWarningTitle;
            }
            var window = new SmsWindow
            {
                Title = title,
                Connection3GService = Services.Connection3GService,
                Sms = e.Element
            };

            window.ShowModal();
        }

        private void SmsStoreService_UnsentSms(object sender, Core.EventArguments.ElementEventArgs<Sms> e)
        {
            Root.NotificationHandler.Popup(Properties.Resources.UnsentSms);
        }

        private void RasService_ConnectionStateChanged(object sender, Core.EventArguments.ConnectionStateEventArgs e)
        {
            Invoke(new Action<ConnectionState>(UpdateConnectionProgress), e.State);
        }

        private void UpdateConnectionProgress(ConnectionState state)
        {
            // A fresh progress window is made on first use and after the previous one was closed,
            // because a closed WPF window cannot be shown again.
            if (connectionProgressWindow == null || connectionProgressWindow.IsClosed)
            {
                connectionProgressWindow = new ConnectionProgressWindow
                {
                    Connection3GService = this.Services.Connection3GService
                };
            }
            // Progress is suppressed once the main window is closed, so no window pops up during
            // shutdown.
            connectionProgressWindow.CanShow = !IsClosed;
            connectionProgressWindow.State = state;
        }

        private void Connect3G_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void Disconnect3G_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void AskPin_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void SelectDevice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void InstallDevice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void Connect3G_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Connect3GOnce();
            e.Handled = true;
        }

        private void Disconnect3G_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Disconnect3GManuallyOnce();
            e.Handled = true;
        }

        private void AskPin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AskPin();
            e.Handled = true;
        }

        private void SelectDevice_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var device = e.Parameter as CompositeDevice;
            if (device != null)
            {
                this.ChangeDevice(device);
            }
            else
            {
                this.SelectDevice();
            }
            e.Handled = true;
        }

        private void InstallDevice_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter has to be a CompositeDevice. Any other value makes this cast throw.
            var device = (CompositeDevice)e.Parameter;
            DriverInstallationWindow.InstallDevice(device, false);
        }

        public void Disconnect3GManuallyOnce()
        {
            // The manual disconnect shares the RAS once-token with the other connection actions,
            // so it never overlaps another run of the same action.
            TaskManager.ExecuteBackground(OnceToken.RasConnection, this.Disconnect3GManually);
        }

        public void Disconnect3GManually()
        {
            Services.Connection3GService.Disconnect();
            // The switcher is stopped as well, so a manual disconnect is not undone by an
            // automatic switch back to 3G.
            Services.ConnectionSwitcher.Stop();
        }

        private void AskPin()
        {
            string pin;
            PinInfo pinState;
            // The out values are discarded. Only the side effect of prompting for the PIN matters
            // here.
            TaskManager.ExecuteBackground(() => Services.Connection3GService.SimService.SimHelper.EnterPinIfNeeded(out pin, out pinState));
        }

        private void SelectDevice()
        {
            DevicesSelector window = new DevicesSelector
            {
                DevicesService = Services.DevicesService,
                SelectedDevice = Services.Connection3GService.DefaultDevice
            };
            if (window.ShowModal())
            {
                this.ChangeDevice(window.SelectedDevice);
            }
        }

        private void ChangeDevice(CompositeDevice device)
        {
            var connection3GService = Services.Connection3GService;
            // Picking the current device does nothing, which avoids a needless disconnect.
            if (connection3GService.DefaultDevice != device)
            {
                TaskManager.ExecuteBackground(() => ChangeDevice(device, connection3GService));
            }
        }

        private static void ChangeDevice(CompositeDevice selectedDevice, IConnection3GService connection3GService)
        {
            var connectionState = connection3GService.GetConnectionState();

            // An active connection is dropped before the device changes, and only when the SIM is
            // ready. Without a ready SIM there is no session to end.
            if (connection3GService.IsSimReady && connectionState != ConnectionState.Disconnected)
            {
                connection3GService.Disconnect();
            }
            connection3GService.SetDefaultDevice(selectedDevice, false);
        }

        private void SwitchStyle_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Style switching and minimizing are offered only while this window is active.
            e.CanExecute = IsActive;
            e.Handled = true;
        }

        private void MinimizeToNotifyBar_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.IsActive;
            e.Handled = true;
        }

        private void SwitchStyle_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            WindowStyleInfo.Instance.Mode = WindowStyleInfo.Instance.Mode == WindowMode.Mini ? WindowMode.Full : WindowMode.Mini;
            // The CanExecute states are requeried, since the visible control depends on the mode.
            CommandManager.InvalidateRequerySuggested();
            e.Handled = true;
        }

        private void MinimizeToNotifyBar_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The window is hidden, not minimized, so only the tray icon remains. Open_Click
            // brings the window back.
            this.Hide();
            this.NotifyIcon.Visible = true;
            e.Handled = true;
        }

        private void UpdateNotifyIcon()
        {
            // The tray icon is built from the window's own icon resource, so the two always match.
            var uri = new Uri(this.Icon.ToString());
            this.NotifyIcon.Icon = new Icon(Application.GetResourceStream(uri).Stream);
        }

        private void Update_Click(object sender, EventArgs e)
        {
            // Updates cannot run before the services exist, so tray clicks made that early are
            // ignored.
            if (this.Services == null)
            {
                return;
            }
            this.Services.ApplicationUpdaterService.RefreshImmediatly();
        }

        private void Open_Click(object sender, EventArgs e)
        {
            ShowMainWindow();
        }

        private void Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ShowMainWindow()
        {
            // Showing a closed WPF window throws, so the tray request is dropped instead.
            if (this.IsClosed)
            {
                return;
            }
            try
            {
                this.Show();
                // Show alone does not restore a minimized window, so the state is reset
                // explicitly.
                if (this.WindowState == WindowState.Minimized)
                {
                    this.WindowState = WindowState.Normal;
                }
                Activate();
            }
            catch (Exception ex)
            {
                // A failure to show the window is only traced. Clicking the tray icon never
                // crashes the application.
                TraceWriter.WriteException(DiagnosticSwitches.Gui, ex);
            }
        }

        private void LaunchOrNavigate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void LaunchOrNavigate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TaskManager.ExecuteBackground(OnceToken.LaunchLink, new Procedure<LaunchOrNavigate>(LaunchAppOrNavigate), e.Parameter);
            e.Handled = true;
        }

        private void PubService_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void PubService_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Each execution toggles the pub updater between enabled and disabled.
            Services.PubUpdaterService.Enabled = !Services.PubUpdaterService.Enabled;
            e.Handled = true;
        }

        private void ShowSmsPane_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The SMS pane needs a current SIM repository. Before the services start it is never
            // available.
            e.CanExecute = Services != null && Services.Connection3GService.SimService.SimRepositoriesService.Current != null;
            e.Handled = true;
        }

        private void ShowSmsPane_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The inbox lives only in the full control, so the full mode is forced first.
            WindowStyleInfo.Instance.Mode = WindowMode.Full;
            this.fullControl.ShowInbox();
            this.Show();
            e.Handled = true;
        }

        private void MsgBox_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void MsgBox_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var ex = e.Parameter as Exception;
            if (ex != null)
            {
                Root.NotificationHandler.Handle(ex, ShowType.Inform);

            }
            else
            {
                Root.NotificationHandler.Inform(e.Parameter);
            }
            e.Handled = true;
        }

        private void BaseWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                // Every time the window becomes visible, devices are auto-selected again.
                this.Services.AutoSelectDevice = true;
            }
        }

        private void Service_Started(object sender, EventArgs e)
        {
            this.Services.AutoSelectDevice = true;
        }

        private void Help_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A relative help file path resolves against the process's current directory.
            string file = Path.GetFullPath(Settings.Default.HelpFile);
            this.RaiseEvent(new System.Windows.Navigation.RequestNavigateEventArgs(new Uri(file), String.Empty));
            e.Handled = true;
        }

        private void ShowCredits_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void ShowCredits_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            new CreditsWindow().ShowModal();
            e.Handled = true;
        }

        private void SearchOperator_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void SearchOperator_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SearchOperatorWindow window = new SearchOperatorWindow
            {
                Connection3GService = this.Services.Connection3GService
            };
            window.ShowModal();
            e.Handled = true;
        }

        private void RegisterOperator_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void RegisterOperator_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TaskManager.ExecuteBackground(() => Services.Connection3GService.SimService.SimHelper.Register());
            e.Handled = true;
        }
    }
}
