/*
 * Runs the dashboard's main window: it shows a Full or Light view, builds the mobile, Wi-Fi and
 * VPN view models and links them to each other, then subscribes to events of the shared services
 * (SIM, connection switching, SMS, updates, power mode, single instance, devices). The constructor
 * fixes the order: components, then view models, then subscriptions, so handlers that fire at once
 * find the view models ready. Service events are answered with prompts on the UI thread, popups,
 * or work handed to TaskManager's background queue. Routed commands from the views and the tray
 * menu land in the *_Executed handlers, which delegate to the view models or services and mark the
 * command handled.
 */
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Client.Interfaces;
using DORLATO.Dashboard.Client.ViewModel;
using DORLATO.Dashboard.Client.Windows;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.Settings.UserScope;
using DORLATO.Dashboard.UI.Windows;
using PinInfo = DORLATO.DashBoard.Core.BusinessEntities.PinInfo;
using SimLockState = DORLATO.DashBoard.Core.BusinessEntities.SimLockState;
using WifiInfo = DORLATO.DashBoard.Core.BusinessEntities.WifiInfo;
using PinAction = DORLATO.DashBoard.Core.BusinessEntities.PinAction;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;
using DORLATO.DashBoard.Core.EventArguments;
using ApplicationUpdateInfo = DORLATO.Dashboard.Core.BusinessEntities.Updates.ApplicationUpdateInfo;
using SwitchType = DORLATO.Dashboard.Core.BusinessEntities.SwitchType;
using UpdateEventArgs = DORLATO.Dashboard.Core.EventArguments.UpdateEventArgs<DORLATO.Dashboard.Core.BusinessEntities.Updates.ApplicationUpdateInfo>;
using VersionEventArgs = DORLATO.Dashboard.Core.EventArguments.VersionEventArgs<DORLATO.Dashboard.Core.BusinessEntities.Updates.ApplicationUpdateInfo>;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Factory = DORLATO.DashBoard.Core.Factory;
using Sms = DORLATO.Dashboard.Core.BusinessEntities.Sms;
using ViewMode = DORLATO.Dashboard.Core.BusinessEntities.ViewMode;

namespace DORLATO.Dashboard.Client
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml. MainWindowHelper creates it with the settings
    /// and the main view (Full or Light); it holds the view models of the connections, binds the
    /// commands that the views and the tray menu raise, and answers the services' requests (PIN,
    /// switching, SMS notifications, updates, single instance).
    /// </summary>
    public partial class MainWindow : BaseWindow
    {
        /// <summary>
        /// Backing delegate for ClosingAccepted. It is raised from Window_Closing once a close goes
        /// ahead.
        /// </summary>
        event EventHandler closingAccepted;
        private IMainView _mainView;

        /// <summary>
        /// When true, Window_Closing skips the confirmation prompt, and Window_Closed leaves the
        /// tray icon as it is.
        /// </summary>
        public bool CloseSilently { get; set; }

        /// <summary>
        /// May be null. Every use below checks it before touching NotifyIcon.
        /// </summary>
        internal NotifyIconHelper NotifyIconHelper { get; set; }

        public ISettingsHelper SettingsHelper { get; set; }

        /// <summary>
        /// Read from the factory singleton on every access instead of being cached. Window_Closing
        /// and Update_Executed test it for null.
        /// </summary>
        public IServices Services
        {
            get { return Factory.Instance.Library.Services; }
        }

        /// <summary>
        /// Set once in CreateViewModels and never replaced, so handlers can use it after
        /// construction.
        /// </summary>
        internal MobileViewModel MobileViewModel { get; private set; }

        internal WifiViewModel WifiViewModel { get; private set; }

        internal VpnViewModel VpnViewModel { get; private set; }

        /// <summary>
        /// The Full or Light view the window shows.
        /// </summary>
        public IMainView MainView
        {
            get { return _mainView; }
            set
            {
                // The setter also swaps the hosted content, so assigning a new view is all it
                // takes to change what the window displays.
                _mainView = value;
                mainViewHost.Content = value;
            }
        }

        public MainWindow()
        {
            // Exceptions are decorated before display, so users see readable text instead of raw
            // exception messages.
            Root.NotificationHandler.ExceptionShowing += NotificationHandler_ExceptionShowing;

            // InitializeComponent must run first so named elements such as mainViewHost exist. The
            // view models come before the subscriptions because InitializeServicesEvents can call
            // AskPin or SimHelper_IsImsiReady at once, and switch handlers use MobileViewModel.
            this.InitializeComponent();
            this.CreateViewModels();
            this.InitializeServicesEvents();
        }

        private void CreateViewModels()
        {
            // Reads Services once, so every view model gets its members from the same services
            // instance.
            IServices services = Services;
            MobileViewModel = new MobileViewModel
                                  {
                                      NotificationHandler = Root.NotificationHandler,
                                      DongleService = services.DongleService,
                                      ConnectionSwitcher = services.ConnectionSwitcher,
                                      ConnectionManager = services.ConnectionManager,
                                      AdaptersHelper = services.AdaptersHelper,
                                      TaskManager = services.TaskManager
                                  };
            // The Wi-Fi model takes the mobile model at creation. The mobile model gets the Wi-Fi
            // model right after, because neither can be built with the other already in place.
            WifiViewModel = new WifiViewModel
                                {
                                    WifiService = services.WifiService,
                                    WifiAuthService = services.WifiAuthenticatorService,
                                    MobileViewModel = MobileViewModel,
                                    TaskManager = services.TaskManager
                                };
            MobileViewModel.WifiViewModel = WifiViewModel;
            // The VPN model is built last because it needs both the mobile and the Wi-Fi model.
            VpnViewModel = new VpnViewModel
                               {
                                   TaskManager = services.TaskManager,
                                   VpnService = services.VpnService,
                                   ConnectionManager = services.ConnectionManager,
                                   NotificationHandler = Root.NotificationHandler,
                                   MobileViewModel = MobileViewModel,
                                   WifiViewModel = WifiViewModel
                               };
            // ListenEvents is called only after all cross references are set, so no handler sees a
            // missing partner. Window_Closed calls the matching RemoveEvents.
            MobileViewModel.ListenEvents();
            WifiViewModel.ListenEvents();
            VpnViewModel.ListenEvents();
        }

        /// <summary>
        /// Handler for the SIM service's PasswordNeeded. The prompt runs through Invoke on the UI
        /// thread, and the filled-in event arguments carry the answer back.
        /// </summary>
        private void MainService_PinNeeded(object sender, PasswordNeededEventArgs e)
        {
            // Invoke returns false when the prompt could not run on the UI thread. The request is
            // then cancelled so the SIM service does not wait for a password that will never come.
            if (!Invoke(new Action<PasswordNeededEventArgs>(this.OnPasswordNeeded), e))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs the action through TaskManager.InvokeInUI and turns any exception that reaches here
        /// into a traced error and a false result. True means no exception came out of the call,
        /// not that the user entered anything.
        /// </summary>
        private bool Invoke<T>(Action<T> action, T argument)
        {
            try
            {
                TaskManager.InvokeInUI(() => action(argument));
                return true;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.Gui, ex);
                return false;
            }
        }

        /// <summary>
        /// Handler for PasswordFailed. States other than Pin and Puk produce no warning, and the
        /// request still ends uncancelled.
        /// </summary>
        private void SimService_PasswordFailed(object sender, PasswordNeededEventArgs e)
        {
            switch (e.Info.State)
            {
                case SimLockState.Pin:
                    Root.NotificationHandler.Warn(this, WindowIdentifiers.Pin, GlobalResources.BadPinCode);
                    break;
                case SimLockState.Puk:
                    Root.NotificationHandler.Warn(this, WindowIdentifiers.Pin, GlobalResources.BadPukCode);
                    break;
            }

            // A wrong code only raises a warning. The request is left uncancelled, so the SIM
            // service may keep prompting, and the PIN or PUK dialog can come back.
            e.Cancel = false;
        }

        /// <summary>
        /// Called after a PIN action is done. The null-conditional makes a missing current SIM, or
        /// one without dashboard options, count as "no warning wanted".
        /// </summary>
        private void SimService_PinEdited(object sender, ElementEventArgs<PinAction> e)
        {
            var currentInfo = Services.DongleService.SimService.SimRepositoriesService.Current;

            // Warnings are used only when the current SIM's offer asks for them. Otherwise an
            // informational message is shown.
            bool warn = currentInfo?.DashboardOptions != null && currentInfo.DashboardOptions.WarnOnPinChange;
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

            // The text goes through FormatText before display, so both Warn and Inform receive the
            // same formatted object.
            object displayedMessage = Root.NotificationHandler.FormatText(msg);
            if (warn)
            {
                Root.NotificationHandler.Warn(null, WindowIdentifiers.Pin, displayedMessage);
            }
            else
            {
                Root.NotificationHandler.Inform(null, WindowIdentifiers.Pin, displayedMessage);
            }
        }

        /// <summary>
        /// Maps the PIN action to the operator's warning text. Example: Modify with a loaded
        /// configuration returns PinModificationWarning. With no configuration, or an action not
        /// listed, it returns null, and SimService_PinEdited then shows nothing.
        /// </summary>
        private string GetPinWarningMessage(PinAction action)
        {
            var opConf = Services.OperatorConfigurationService.Current;
            if (opConf == null)
            {
                return null;
            }
            switch (action)
            {
                case PinAction.Unlock:
                    return opConf.Messages.PinUnlockWarning;
                case PinAction.Modify:
                    return opConf.Messages.PinModificationWarning;
                case PinAction.Activate:
                    return opConf.Messages.PinActivateWarning;
                case PinAction.Deactivate:
                    return opConf.Messages.PinDeactivateWarning;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same mapping as GetPinWarningMessage, but for the informational texts. The two switches
        /// list the same four actions and should stay in step.
        /// </summary>
        private string GetPinInfoMessage(PinAction action)
        {
            var opConf = Services.OperatorConfigurationService.Current;
            if (opConf == null)
            {
                return null;
            }
            switch (action)
            {
                case PinAction.Unlock:
                    return opConf.Messages.PinUnlockMessage;
                case PinAction.Modify:
                    return opConf.Messages.PinModificationMessage;
                case PinAction.Activate:
                    return opConf.Messages.PinActivateMessage;
                case PinAction.Deactivate:
                    return opConf.Messages.PinDeactivateMessage;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Public wrapper over the private closingAccepted delegate. Outside code can subscribe and
        /// unsubscribe but cannot raise it.
        /// </summary>
        public event EventHandler ClosingAccepted
        {
            add { this.closingAccepted += value; }
            remove { this.closingAccepted -= value; }
        }

        /// <summary>
        /// The close goes ahead when there are no services, when CloseSilently is set, or when the
        /// user confirms. Short-circuit evaluation means ConfirmClose, which dereferences Services,
        /// runs only when Services is not null and the close is not silent. In every other case the
        /// close is cancelled.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.Services == null || this.CloseSilently || this.ConfirmClose())
            {
                // Checked for null because the event may have no subscriber.
                if (this.closingAccepted != null)
                {
                    this.closingAccepted(this, EventArgs.Empty);
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Picks the confirmation text. The "connected" wording is used when a dongle is present
        /// and its state is anything other than Disconnected, so an in-progress state also counts
        /// as connected. Returns the user's answer.
        /// </summary>
        private bool ConfirmClose()
        {
            // Despite its name, this variable holds the prompt text shown to the user.
            string hostToCheck;

            var device = Services.DongleService.CurrentDongle;
            if (device != null && Services.DongleService.GetConnectionState() != ConnectionState.Disconnected)
            {
                hostToCheck = GlobalResources.CloseConfirmationWhenConnected;
            }
            else
            {
                hostToCheck = GlobalResources.CloseConfirmation;
            }
            return Root.NotificationHandler.Ask(this, WindowIdentifiers.DefaultAsk, hostToCheck, false);
        }

        /// <summary>
        /// Detaches the single-instance and power handlers and the view models' events. The
        /// services come from the factory singleton, and SystemEvents is static, so without this a
        /// closed window would go on answering AskClose, AskShow and power changes.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Services.SingleInstanceService.AskClose -= SingleInstanceService_AskClose;
            Services.SingleInstanceService.AskShow -= SingleInstanceService_AskShow;
            SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
            MobileViewModel.RemoveEvents();
            WifiViewModel.RemoveEvents();
            VpnViewModel.RemoveEvents();

            // A window replaced by the other view mode hands the tray icon on to the new one.
            if (!this.CloseSilently && this.NotifyIconHelper != null)
            {
                this.NotifyIconHelper.NotifyIcon.Visible = false;
            }
        }

        /// <summary>
        /// Only switches to Wi-Fi or to 3G are confirmed. Any other switch type returns without
        /// changing e.Cancel. The user's answer is written into e.Cancel from inside the UI call:
        /// yes lets the switch proceed, no cancels it.
        /// </summary>
        private void Services_Switching(object sender, CancelElementEventArgs<SwitchType> e)
        {
            string msg;
            switch (e.Element)
            {
                case SwitchType.ToWifi:
                    msg = GlobalResources.SwitchToWifi;
                    break;
                case SwitchType.To3G:
                    msg = GlobalResources.SwitchTo3G;
                    break;
                default:
                    return;
            }

            TaskManager.InvokeInUI(() => e.Cancel = !Root.NotificationHandler.Ask(this, WindowIdentifiers.DefaultAsk, msg, true));
        }

        /// <summary>
        /// An accepted switch to 3G starts a mobile connection in the background. Every other
        /// accepted switch, such as one to Wi-Fi, drops the mobile connection.
        /// </summary>
        private void Services_SwitchAccepted(object sender, CancelElementEventArgs<SwitchType> e)
        {
            if (e.Element == SwitchType.To3G)
            {
                MobileViewModel.BackgroundConnectOnce();
                return;
            }
            MobileViewModel.BackgroundDisconnectOnce();
        }

        /// <summary>
        /// Replaces the shown object with its decorated form. Handled tells the notification
        /// handler a replacement was supplied. An element that is not an Exception reaches
        /// GetDecorated as null.
        /// </summary>
        private void NotificationHandler_ExceptionShowing(object sender, ElementEventArgs<object> e)
        {
            e.Element = ExceptionsDecorator.GetDecorated(e.Element as Exception);
            e.Handled = true;
        }

        /// <summary>
        /// Runs on the UI thread via Invoke. A Pin state opens the PIN dialog and a Puk state opens
        /// the modification dialog; other states leave the arguments untouched. Exceptions are
        /// traced and then rethrown, so the failure is not swallowed here.
        /// </summary>
        private void OnPasswordNeeded(PasswordNeededEventArgs e)
        {
            try
            {
                switch (e.Info.State)
                {
                    case SimLockState.Pin:
                        this.EnterPin(e);
                        break;
                    case SimLockState.Puk:
                        this.UnlockPin(e);
                        break;
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.Gui, "Password needed error : {0}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Shows the remaining and total attempts from the request. A dismissed dialog cancels the
        /// request. The password is copied only when the dialog was accepted.
        /// </summary>
        private void EnterPin(PasswordNeededEventArgs e)
        {
            PasswordWindow window = new PasswordWindow
            {
                DongleService = this.Services.DongleService,
                PasswordInfo = new PasswordInfo { Remaining = e.Info.Remaining, Total = e.Info.Total }
            };
            e.Cancel = !window.ShowModal();
            if (!e.Cancel)
            {
                e.Password = window.Password;
            }
        }

        /// <summary>
        /// Used for the Puk state. An accepted dialog fills OldPassword and Password from the
        /// window's old and new values. A dismissed dialog cancels, leaving both unset.
        /// </summary>
        private void UnlockPin(PasswordNeededEventArgs e)
        {
            PasswordModificationWindow window = new PasswordModificationWindow
            {
                DongleService = this.Services.DongleService,
                PasswordInfo = new PasswordInfo { Remaining = e.Info.Remaining, Total = e.Info.Total }
            };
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

        /// <summary>
        /// Public and called by the constructor. PasswordNeeded is subscribed before AskPin runs,
        /// so a prompt it leads to is heard. IsImsiReady is subscribed before the IMSI is tested,
        /// so a SIM read in between can trigger the handler twice. That costs nothing: the second
        /// call finds LatestOperator already equal and does nothing.
        /// </summary>
        public void InitializeServicesEvents()
        {
            TraceWriter.WriteLine(TraceWriterLevel.Medium, DiagnosticSwitches.Gui, "Attaching to Services Events");

            ISimService simService = Services.DongleService.SimService;
            // SystemEvents.PowerModeChanged is a static event, which is why Window_Closed removes
            // it explicitly.
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            simService.PasswordNeeded += this.MainService_PinNeeded;
            simService.PasswordFailed += this.SimService_PasswordFailed;
            simService.PinEdited += this.SimService_PinEdited;
            // A PIN asked before the window attached went unheard (cancelled): it is asked again.
            if (simService.SimHelper.IsLocked)
            {
                AskPin();
            }
            // The switcher's confirmation and acceptance handlers both use MobileViewModel, which
            // exists by now.
            Services.ConnectionSwitcher.Switching += this.Services_Switching;
            Services.ConnectionSwitcher.SwitchAccepted += this.Services_SwitchAccepted;

            Services.SimRegistrationStatesWatcher.TimeoutOccured += RegistrationStatesWatcher_TimeoutOccured;
            simService.SmsStoreService.SmsNotification += this.SmsStoreService_SmsNotification;
            simService.SmsStoreService.WarnSms += SmsStoreService_WarnSms;
            simService.SmsStoreService.UnsentSms += this.SmsStoreService_UnsentSms;

            simService.MobileNetworkInfoService.RegistrationStateChanged += this.MobileNetworkInfoService_RegistrationStateChanged;

            // Popups for repeated device reloads come through this event.
            Services.DongleService.DeviceReloadOverflow += DongleService_DeviceReloadOverflow;

            Services.ApplicationUpdaterService.NewVersionFound += this.UpdaterService_NewVersionFound;
            Services.ApplicationUpdaterService.UpdateEnded += this.ApplicationUpdaterService_UpdateEnded;

            Services.SingleInstanceService.AskClose += SingleInstanceService_AskClose;
            Services.SingleInstanceService.AskShow += SingleInstanceService_AskShow;

            Services.DevicesService.DevicesListUpdated += DevicesService_DevicesListUpdated;

            simService.SimHelper.IsImsiReady += SimHelper_IsImsiReady;
            // A SIM read before the window attached raised IsImsiReady unheard.
            if (!string.IsNullOrEmpty(simService.SimHelper.CurrentInfo.Imsi))
            {
                SimHelper_IsImsiReady(simService.SimHelper, EventArgs.Empty);
            }

            Services.DongleService.ConnectionErrorOccured += DongleService_ConnectionErrorOccured;

            TraceWriter.WriteLine(TraceWriterLevel.Medium, DiagnosticSwitches.Gui, "Attached to Services Events");
        }

        /// <summary>
        /// Only error 734 while the current device reports roaming is answered here: a roaming
        /// warning is shown and the error is marked handled. Other codes, no device, or no roaming
        /// leave Handled untouched, so the error goes on to its default handling.
        /// </summary>
        private void DongleService_ConnectionErrorOccured(object sender, ElementEventArgs<MobileConnectionException> e)
        {
            var device = Services.DongleService.CurrentDongle;
            if (e.Element.ErrorCode == 734 &&
                device != null &&
                device.NetworkInformation.IsRoaming)
            {
                Root.NotificationHandler.Warn(null, WindowIdentifiers.DefaultWarn, GlobalResources.Ras734);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Compares the SIM's owner operator with the one saved last time. When they differ, that
        /// operator's configuration is selected and the new value is saved. Example: saved value A,
        /// new SIM owned by B, so B is selected and saved; a later call with the same SIM finds B
        /// equal and skips both steps.
        /// </summary>
        private void SimHelper_IsImsiReady(object sender, EventArgs e)
        {
            var op = Services.DongleService.SimService.SimHelper.CurrentInfo.OwnerOperator;
            if (ClientSettings.Default.LatestOperator != op)
            {
                Services.OperatorConfigurationService.Select(new OperatorSelectionKey { Imsi = op });
                ClientSettings.Default.LatestOperator = op;
                ClientSettings.Default.Save();
            }
        }

        /// <summary>
        /// Raised by the dongle service; the user gets a single popup with a fixed text.
        /// </summary>
        private void DongleService_DeviceReloadOverflow(object sender, EventArgs e)
        {
            Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.ErrorsOverflow);
        }

        /// <summary>
        /// Public handler. The registration state object itself is passed as the popup content.
        /// </summary>
        public void RegistrationStatesWatcher_TimeoutOccured(object sender, ElementEventArgs<RegistrationState> e)
        {
            Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, e.Element);
        }

        /// <summary>
        /// Once the modem registers, queued outgoing SMS are offered for resending in the
        /// background under the ResendSms token. The store service is read here, before the task
        /// starts.
        /// </summary>
        private void MobileNetworkInfoService_RegistrationStateChanged(object sender, ElementEventArgs<MobileNetworkInformation> e)
        {
            if (e.Element.IsRegistred)
            {
                var smsStoreService = Services.DongleService.SimService.SmsStoreService;
                TaskManager.ExecuteBackground(OnceToken.ResendSms, () => ResendOutboxSms(smsStoreService));
            }
        }

        /// <summary>
        /// Nothing happens without a current SIM repository or with an empty outbox. One message
        /// uses the singular prompt; three use ResendManySms formatted with 3. On acceptance the
        /// outbox is walked from the last item to the first, which keeps the remaining indices
        /// valid if sending removes an item from the collection.
        /// </summary>
        private void ResendOutboxSms(ISmsStoreService smsStoreService)
        {
            if (smsStoreService.SimRepositoriesService.Current == null)
            {
                return;
            }
            IList<Sms> sendigSmsCollection = smsStoreService.SimRepositoriesService.Current.SmsStore.Outbox.SmsCollection;
            if (sendigSmsCollection.Count > 0)
            {
                string prompt;
                if (sendigSmsCollection.Count == 1)
                {
                    prompt = GlobalResources.ResendOneSms;
                }
                else
                {
                    prompt = String.Format(GlobalResources.ResendManySms, sendigSmsCollection.Count);
                }

                if (Root.NotificationHandler.PopupAsk(WindowIdentifiers.DefaultPopup, prompt, GlobalResources.ResendLinkText))
                {
                    for (int i = sendigSmsCollection.Count - 1; i >= 0; i--)
                    {
                        smsStoreService.SendSms(sendigSmsCollection[i]);
                    }
                }
            }
        }

        /// <summary>
        /// For each new device that is still in the service's list and not valid, driver
        /// auto-installation runs in the background. The Contains check skips devices that have
        /// already left the list again.
        /// </summary>
        private void DevicesService_DevicesListUpdated(object sender, ElementsChangedEventArgs<CompositeDevice> e)
        {
            foreach (var device in e.NewElements)
            {
                if (Services.DevicesService.Devices.Contains(device) && !device.IsValid)
                {
                    TaskManager.ExecuteBackground(OnceToken.DriversAutoInstallation, () => DriverInstallationWindow.AutoInstallDevice(device));
                }
            }
        }

        /// <summary>
        /// Another instance asks this one to close. Close runs on the UI thread and goes through
        /// Window_Closing, so the user may decline. IsClosed is read once InvokeInUI returns; a
        /// window left open reports the request cancelled.
        /// </summary>
        private void SingleInstanceService_AskClose(object sender, CancelEventArgs e)
        {
            TaskManager.InvokeInUI(Close);
            e.Cancel = !IsClosed;
        }

        /// <summary>
        /// ShowMainWindow does nothing for a closed window, so a closed window answers the request
        /// as cancelled.
        /// </summary>
        private void SingleInstanceService_AskShow(object sender, CancelEventArgs e)
        {
            TaskManager.InvokeInUI(this.ShowMainWindow);
            e.Cancel = IsClosed;
        }

        /// <summary>
        /// On suspend, sounds are muted, services stop, and Service_Started is detached. On resume,
        /// RestartServices runs in the background after the StartServicesAfterResume delay.
        /// Detaching here pairs with the attach in RestartServices, so the handler stays attached
        /// once per cycle; removing a handler that is not attached does nothing in C#.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Suspend:
                    Root.NotificationHandler.PlaySound = false;
                    Services.Stop();
                    Services.Started -= this.Service_Started;
                    break;

                case PowerModes.Resume:
                    TaskManager.ExecuteBackground(new MethodExecutionContext { Action = this.RestartServices, StartDelay = Properties.GlobalSettings.Default.StartServicesAfterResume });
                    break;
            }
        }

        /// <summary>
        /// Started is subscribed before Start, so a Started raised during Start is not missed.
        /// </summary>
        private void RestartServices()
        {
            Root.NotificationHandler.PlaySound = true;
            Services.Started += this.Service_Started;
            Services.Start();
        }

        /// <summary>
        /// A check that the user did not start is accepted silently when AutoUpdate is on. A
        /// user-started check, or AutoUpdate off, asks the user on the UI thread with the version
        /// info. The InvokeInUI overload used here returns the answer.
        /// </summary>
        private void UpdaterService_NewVersionFound(object sender, VersionEventArgs e)
        {
            if (!e.IsUserInitiated && ClientSettings.Default.AutoUpdate)
            {
                e.IsAccepted = true;
                return;
            }
            e.IsAccepted = TaskManager.InvokeInUI(() => Root.NotificationHandler.Ask(this, WindowIdentifiers.DefaultAsk, e.Info));
        }

        /// <summary>
        /// A popup appears only for failed, verification-failed and cancelled updates. Any other
        /// state, or null arguments, ends without a message.
        /// </summary>
        private void ApplicationUpdaterService_UpdateEnded(object sender, UpdateEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            switch (e.State)
            {
                case UpdateState.Failed:
                    Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.NoUpdate);
                    break;
                case UpdateState.VerificationFailed:
                    Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.UpdateVerificationFailed);
                    break;
                case UpdateState.Cancelled:
                    Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.UpdateCancelled);
                    break;
            }
        }

        /// <summary>
        /// The notification arguments themselves are handed over as the popup content.
        /// </summary>
        private void SmsStoreService_SmsNotification(object sender, SmsNotificationEventArgs e)
        {
            Root.NotificationHandler.PopupWindow(WindowIdentifiers.DefaultPopup, e, null, false);
        }

        /// <summary>
        /// The title carries the operator name when a configuration is loaded; otherwise the title
        /// resource is used as is. The title is built on the calling thread, and the modal
        /// SmsWindow is built and shown on the UI thread.
        /// </summary>
        private void SmsStoreService_WarnSms(object sender, ElementEventArgs<Sms> e)
        {
            var opConfService = Services.OperatorConfigurationService.Current;
            string title;
            if (opConfService != null)
            {
                title = String.Format(GlobalResources.SmsWarningTitle, opConfService.Name);
            }
            else
            {
                title = GlobalResources.SmsWarningTitle;
            }
            TaskManager.InvokeInUI(() =>
                {
                    var window = new SmsWindow
                                     {
                                         Title = title,
                                         DongleService = Services.DongleService,
                                         Sms = e.Element
                                     };
                    window.ShowModal();
                });
        }

        /// <summary>
        /// Shows a fixed text; the unsent message in e.Element is not part of the popup.
        /// </summary>
        private void SmsStoreService_UnsentSms(object sender, ElementEventArgs<Sms> e)
        {
            Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.UnsentSms);
        }

        /// <summary>
        /// Runs the action synchronously, then marks the command handled. If the action throws,
        /// Handled stays false.
        /// </summary>
        private static void Executed(ExecutedRoutedEventArgs e, Procedure action)
        {
            action();
            e.Handled = true;
        }

        /// <summary>
        /// Enables the command and stops the CanExecute query from routing further.
        /// </summary>
        private void CanAlwaysExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// The CanExecute handlers that delegate to CanAlwaysExecute keep their commands enabled at
        /// all times.
        /// </summary>
        private void Connect3G_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CanAlwaysExecute(sender, e);
        }

        private void Disconnect3G_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CanAlwaysExecute(sender, e);
        }

        private void AskPin_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CanAlwaysExecute(sender, e);
        }

        private void SelectDevice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CanAlwaysExecute(sender, e);
        }

        private void InstallDevice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CanAlwaysExecute(sender, e);
        }

        private void Connect3G_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The view model's "Once" methods start the work in the background, so the command
            // returns at once.
            Executed(e, MobileViewModel.BackgroundConnectOnce);
        }

        private void Disconnect3G_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Executed(e, MobileViewModel.BackgroundDisconnectManuallyOnce);
        }

        private void Disconnect3GIfConnected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Executed(e, MobileViewModel.BackgroundDisconnectManuallyIfConnectedOnce);
        }

        private void SwitchAutoConnectMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Executed(e, MobileViewModel.BackgroundSwitchAutoConnectModeOnce);
        }

        private void SwitchWifiAccessMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Executed(e, MobileViewModel.BackgroundSwitchWifiAccessModeOnce);
        }

        /// <summary>
        /// A parameter that is not a WifiProfile leaves the command unhandled, so routing continues
        /// past this window.
        /// </summary>
        private void WifiConnect_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var profile = e.Parameter as WifiProfile;
            if (profile != null)
            {
                Executed(e, () => WifiViewModel.BackgroundConnectOnce(profile));
            }
        }

        /// <summary>
        /// Same as WifiConnect_Executed, but it needs a WifiInfo; any other parameter leaves the
        /// command unhandled.
        /// </summary>
        private void WifiSwitch_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var network = e.Parameter as WifiInfo;
            if (network != null)
            {
                Executed(e, () => WifiViewModel.BackgroundSwitchConnectionOnce(network));
            }
        }

        private void VpnDisconnect_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Executed(e, VpnViewModel.BackgroundManualDisconnectCurrent);
        }

        private void VpnConnect_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Executed(e, VpnViewModel.ConnectCurrentAsync);
        }

        /// <summary>
        /// The services bar's VPN item: the VPN page of the current view.
        /// </summary>
        private void ManageVpn_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The window is shown first, so a hidden or minimized window comes up before the view
            // switches to the VPN page.
            ShowMainWindow();
            Executed(e, () => MainView.Show(ShowCommandType.Vpn));
        }

        private void ActivateWifiAccess_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Activating and deactivating Wi-Fi access share the MobileWifiAccessMode token and
            // differ only in the flag they pass.
            Executed(e, () => TaskManager.ExecuteBackground(OnceToken.MobileWifiAccessMode, () => Services.DongleService.SetWifiAccessActivationMode(true)));
        }

        private void DeactivateWifiAccess_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Executed(e, () => TaskManager.ExecuteBackground(OnceToken.MobileWifiAccessMode, () => Services.DongleService.SetWifiAccessActivationMode(false)));
        }

        private void WifiLogOff_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The log-off runs in the background under its own WifiLogOff token.
            Executed(e, () => TaskManager.ExecuteBackground(OnceToken.WifiLogOff, Services.WifiAuthenticatorService.LogOff));
        }

        private void Debug_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Turns on visual debugging at error level; Undebug_Executed below turns debugging
            // off.
            Executed(e, () => TraceWriter.ActivateVisualDebug(TraceWriterLevel.Error));
        }

        private void Undebug_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Executed(e, TraceWriter.DeactivateDebug);
        }

        private void AskPin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // AskPin queues its work and returns, so marking the command handled here does not
            // wait for the PIN prompt.
            AskPin();
            e.Handled = true;
        }

        private void SelectDevice_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A parameter that is not a device is ignored, but the command is still marked
            // handled, unlike the Wi-Fi commands.
            var device = e.Parameter as CompositeDevice;
            if (device != null)
            {
                this.ChangeDevice(device);
            }
            e.Handled = true;
        }

        private void InstallDevice_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Falls back to the current dongle when no device is passed. With neither, no
            // installation starts.
            var device = e.Parameter as CompositeDevice ?? Services.DongleService.CurrentDongle;
            if (device != null)
            {
                TaskManager.ExecuteBackground(() => DriverInstallationWindow.FullInstallDevice(device));
            }
            e.Handled = true;
        }

        private void AskPin()
        {
            // The SIM helper runs in the background, so the UI thread stays free while it works.
            TaskManager.ExecuteBackground(() => Services.DongleService.SimService.SimHelper.EnterPinIfNeeded());
        }

        /// <summary>
        /// Selecting the device already in use does nothing. Otherwise the change runs in the
        /// background.
        /// </summary>
        private void ChangeDevice(CompositeDevice device)
        {
            var dongleService = Services.DongleService;
            if (dongleService.CurrentDongle != device)
            {
                TaskManager.ExecuteBackground(() => ChangeDevice(device, dongleService));
            }
        }

        /// <summary>
        /// A live connection on a ready SIM is torn down synchronously before the new dongle is
        /// set, so the old device is disconnected before the switch. The argument true passed to
        /// SetDongle is kept as given.
        /// </summary>
        private static void ChangeDevice(CompositeDevice selectedDevice, IDongleService dongleService)
        {
            if (dongleService.IsSimReady && dongleService.GetConnectionState() != ConnectionState.Disconnected)
            {
                dongleService.DisconnectSync();
            }
            dongleService.SetDongle(selectedDevice, true);
        }

        /// <summary>
        /// Both the style switch and minimize to tray are enabled only while this window is the
        /// active one.
        /// </summary>
        private void SwitchStyle_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsActive;
            e.Handled = true;
        }

        private void MinimizeToNotifyBar_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.IsActive;
            e.Handled = true;
        }

        /// <summary>
        /// Switches the view mode; MainWindowHelper builds the window of the other mode.
        /// </summary>
        private void SwitchStyle_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Light becomes Full and any other mode becomes Light. Only the setting changes here.
            // InvalidateRequerySuggested makes WPF re-query CanExecute for every command.
            UserSettings settings = SettingsHelper.Settings;
            settings.WindowMode = settings.WindowMode == ViewMode.Light ? ViewMode.Full : ViewMode.Light;
            CommandManager.InvalidateRequerySuggested();
            e.Handled = true;
        }

        private void MinimizeToNotifyBar_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Hiding the window also shows the tray icon, so the user still has a way back to the
            // window.
            this.Hide();
            if (this.NotifyIconHelper != null)
            {
                this.NotifyIconHelper.NotifyIcon.Visible = true;
            }
            e.Handled = true;
        }

        private void Update_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Asks the updater to check at once. Without services the command is still marked
            // handled and nothing happens.
            if (this.Services != null)
            {
                this.Services.ApplicationUpdaterService.RefreshImmediatly(true);
            }
            e.Handled = true;
        }

        private void Show_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A parameter that is not a ShowCommandType becomes null. The window is still shown,
            // but no page is selected.
            var type = e.Parameter as ShowCommandType?;
            ShowMainWindow();
            if (type.HasValue && MainView != null)
            {
                MainView.Show(type.Value);
            }
            e.Handled = true;
        }

        private void ExitApplication_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Closing goes through Window_Closing, so exiting can still be declined at the
            // confirmation prompt.
            this.Close();
            e.Handled = true;
        }

        private void NavigateLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The services bar's links pass their NavigateCommandParameter (a command line), the
            // ads' links a string.
            var parameter = e.Parameter as NavigateCommandParameter;
            var link = e.Parameter as string;
            if (parameter != null)
            {
                // The launch runs in the background. With neither kind of parameter, or an empty
                // string, nothing is launched, yet the command is still handled.
                TaskManager.ExecuteBackground(() => Services.FileLauncher.LaunchCommandLine(parameter.CommandLine));
            }
            else if (!string.IsNullOrEmpty(link))
            {
                TaskManager.ExecuteBackground(() => Services.FileLauncher.Launch(link));
            }
            e.Handled = true;
        }

        /// <summary>
        /// Help (F1) and the links of an SMS raise RequestNavigate: the address opens as a navigate
        /// link does, through the file launcher.
        /// </summary>
        private void Window_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // OriginalString keeps the address as it was given, such as the full local help path
            // built in Help_Executed.
            string link = e.Uri.OriginalString;
            TaskManager.ExecuteBackground(() => Services.FileLauncher.Launch(link));
            e.Handled = true;
        }

        /// <summary>
        /// A closed WPF window cannot be shown again, so the method returns early in that case. A
        /// minimized window is restored, and Activate brings it to the front. Failures are traced
        /// and not rethrown, so callers on the UI thread keep going.
        /// </summary>
        private void ShowMainWindow()
        {
            if (this.IsClosed)
            {
                return;
            }
            try
            {
                this.Show();
                if (this.WindowState == WindowState.Minimized)
                {
                    this.WindowState = WindowState.Normal;
                }
                Activate();
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.Gui, ex);
            }
        }

        private void PubService_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CanAlwaysExecute(sender, e);
        }

        private void PubService_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Toggles the ads updater: it stops when active and starts otherwise.
            var ads = Services.AdsUpdaterService;
            if (ads.IsActive)
            {
                ads.Stop();
            }
            else
            {
                ads.Start();
            }
            e.Handled = true;
        }

        private void MsgBox_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CanAlwaysExecute(sender, e);
        }

        private void MsgBox_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // An Exception parameter goes through the handler's exception path with ShowType.Show.
            // Anything else, including null, is passed to Inform as is.
            var ex = e.Parameter as Exception;
            if (ex != null)
            {
                Root.NotificationHandler.Handle(this, WindowIdentifiers.Default, ex, ShowType.Show);
            }
            else
            {
                Root.NotificationHandler.Inform(this, WindowIdentifiers.Default, e.Parameter);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Becoming visible turns automatic device selection on. Hiding the window leaves the
        /// setting unchanged.
        /// </summary>
        private void BaseWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                this.Services.AutoSelectDevice = true;
            }
        }

        /// <summary>
        /// Attached by RestartServices after a resume, so automatic device selection is turned back
        /// on once services restart.
        /// </summary>
        private void Service_Started(object sender, EventArgs e)
        {
            this.Services.AutoSelectDevice = true;
        }

        private void Help_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CanAlwaysExecute(sender, e);
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // GetFullPath resolves the setting against the process's current directory, because
            // new Uri(string) needs an absolute path here. The raised event is handled by
            // Window_RequestNavigate.
            string file = System.IO.Path.GetFullPath(Properties.GlobalSettings.Default.HelpFile);
            this.RaiseEvent(new System.Windows.Navigation.RequestNavigateEventArgs(new Uri(file), String.Empty));
            e.Handled = true;
        }

        private void ShowCredits_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CanAlwaysExecute(sender, e);
        }

        private void ShowCredits_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The credits dialog is modal, so the command finishes only after it closes.
            new CreditsWindow().ShowModal();
            e.Handled = true;
        }

        private void SearchOperator_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CanAlwaysExecute(sender, e);
        }

        private void SearchOperator_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The operator search dialog is modal and works through the dongle service it is
            // given.
            SearchOperatorWindow window = new SearchOperatorWindow
            {
                DongleService = this.Services.DongleService
            };
            window.ShowModal();
            e.Handled = true;
        }

        private void RegisterOperator_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CanAlwaysExecute(sender, e);
        }

        private void RegisterOperator_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Registration runs in the background, so the UI thread is not held while the modem
            // registers.
            TaskManager.ExecuteBackground(() => Services.DongleService.SimService.SimHelper.Register());
            e.Handled = true;
        }
    }
}
