/*
 * Runs a device driver installation through a WPF window. The static entry points look up the
 * installation script for a device, then either show the window modally or, when the service
 * reports the device as already installed, run the same installation on a window that is never
 * shown. Install hands waitControl a lazily evaluated sequence. As that sequence is enumerated it
 * marks the window as running, follows device list updates and reports each step's message, and at
 * the end it restores device auto-selection, refreshes the device list and closes the window.
 * Closing while an installation is running asks the user for confirmation.
 */
using DiagnosticSwitches = DORLATO.Dashboard.Client.Common.DiagnosticSwitches;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using System;
using System.Collections.Generic;
using System.Windows;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.UI.Windows;
using DORLATO.Dashboard.Library;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Windows
{
    /// <summary>
    /// Fenêtre d'installation de pilote
    /// </summary>
    public partial class DriverInstallationWindow : BaseWindow
    {
        /// <summary>
        /// Dependency properties let the XAML bind to the window's state; each defaults to null
        /// except InstallStateProperty, which starts at NotInstalled.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(string), typeof(DriverInstallationWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty DeviceProperty =
            DependencyProperty.Register("Device", typeof(CompositeDevice), typeof(DriverInstallationWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty InstallStateProperty =
            DependencyProperty.Register("InstallState", typeof(InstallState), typeof(DriverInstallationWindow), new UIPropertyMetadata(InstallState.NotInstalled));

        public static readonly DependencyProperty TaskManagerProperty =
            DependencyProperty.Register("TaskManager", typeof(ITaskManager), typeof(DriverInstallationWindow), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CurrentActionMessageProperty =
            DependencyProperty.Register("CurrentActionMessage", typeof(string), typeof(DriverInstallationWindow), new UIPropertyMetadata(null));

        /// <summary>
        /// Constructeur
        /// </summary>
        public DriverInstallationWindow()
        {
            // Set before InitializeComponent, so the initial text is already in place when the
            // XAML bindings are created.
            CurrentActionMessage = GlobalResources.DevicesWindowTitle;

            InitializeComponent();
        }

        public InstallState InstallState
        {
            get;
            set;
        }

        /// <summary>
        /// Etat due la fenêtre
        /// </summary>
        public string State
        {
            get { return (string)GetValue(StateProperty); }
            private set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// Action en cours
        /// </summary>
        public string CurrentActionMessage
        {
            get { return (string)GetValue(CurrentActionMessageProperty); }
            set { SetValue(CurrentActionMessageProperty, value); }
        }

        /// <summary>
        /// Périphérique
        /// </summary>
        public CompositeDevice Device
        {
            get { return (CompositeDevice)GetValue(DeviceProperty); }
            set { SetValue(DeviceProperty, value); }
        }

        /// <summary>
        /// Service de périphérique
        /// </summary>
        public static IDevicesService DevicesService
        {
            // Read through Factory.Instance on every access rather than cached, so the static
            // entry points use whatever service the factory holds at call time.
            get { return Factory.Instance.Library.Services.DevicesService; }
        }

        /// <summary>
        /// Identifiant du périphérique
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Lance l'installation du pilote pour un périphérique
        /// </summary>
        public static void AutoInstallDevice(CompositeDevice device)
        {
            try
            {
                // A second automatic request for a device that is already installing is dropped;
                // only a trace entry records it.
                if (DevicesService.IsInstalling(device))
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.DriverInstallation, "Abort check auto install for {0}", device.DevicePath);
                    return;
                }

                InstallationPlatform script = DevicesService.GetScript(device);
                // A null script or one not marked automatic ends the call with no notification,
                // unlike FullInstallDevice, which warns when the script is missing.
                if (script != null && script.IsAutomatic)
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.DriverInstallation, "auto install for {0}", device.DevicePath);

                    if (DevicesService.IsAlreadyInstalled(device, script))
                    {
                        // Already-installed devices go through the silent path, which installs
                        // without showing the window and without the ExecuteOnce token.
                        InstallDeviceSilently(device, script, false);
                    }
                    else
                    {
                        InstallDevice(device, script, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is only traced, so automatic installation never propagates an
                // exception to its caller.
                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.DriverInstallation, ex);
            }
        }

        /// <summary>
        /// Lance l'installation du pilote pour un périphérique
        /// </summary>
        public static void FullInstallDevice(CompositeDevice device)
        {
            // Forces a full installation, passing true where AutoInstallDevice passes false.
            InstallDevice(device, true);
        }

        /// <summary>
        /// Lance l'installation du pilote pour un périphérique
        /// </summary>
        /// <param name="device"></param>
        /// <param name="fullInstallation">Si vrai, installation obligatoire</param>
        private static void InstallDevice(CompositeDevice device, bool fullInstallation)
        {
            InstallationPlatform script = DevicesService.GetScript(device);

            if (script != null)
            {
                InstallDevice(device, script, fullInstallation);
            }
            else
            {
                // Without a script there is nothing to run, so the user is warned instead.
                Root.NotificationHandler.Warn(null, WindowIdentifiers.DefaultWarn, GlobalResources.InstallScriptNotFound);
            }
        }

        /// <summary>
        /// Installe le pilote d'un périphérique
        /// </summary>
        /// <param name="device">Périphérique </param>
        /// <param name="script">Script d'installation</param>
        /// <param name="fullInstallation">Si vrai, installation obligatoire</param>
        private static void InstallDevice(CompositeDevice device, InstallationPlatform script, bool fullInstallation)
        {
            // The modal path is scheduled through TaskManager.ExecuteOnce under the
            // DriversInstallation token.
            TaskManager.ExecuteOnce(
                OnceToken.DriversInstallation,
                () => InstallDeviceInUI(device, script, fullInstallation));
        }

        /// <summary>
        /// Installe le pilote d'un périphérique
        /// </summary>
        /// <param name="device">Périphérique </param>
        /// <param name="script">Script d'installation</param>
        /// <param name="fullInstallation">Si vrai, installation obligatoire</param>
        private static void InstallDeviceInUI(CompositeDevice device, InstallationPlatform script, bool fullInstallation)
        {
            // The window is created inside InvokeInUI because a WPF window must be created on the
            // UI thread; Install is called before ShowModal so the work is handed over before the
            // dialog is shown.
            TaskManager.InvokeInUI(() =>
                                   {
                                       var message = new DriverInstallationWindow();

                                       message.Install(device, script, fullInstallation);

                                       message.ShowModal();
                                   });
        }

        /// <summary>
        /// Installe le pilote d'un périphérique
        /// </summary>
        /// <param name="device">Périphérique </param>
        /// <param name="script">Script d'installation</param>
        /// <param name="fullInstallation">Si vrai, installation obligatoire</param>
        private static void InstallDeviceSilently(CompositeDevice device, InstallationPlatform script, bool fullInstallation)
        {
            // Same as the modal path but ShowModal is never called, so the installation runs
            // without a visible dialog.
            TaskManager.InvokeInUI(() =>
            {
                var message = new DriverInstallationWindow();

                message.Install(device, script, fullInstallation);
            });
        }

        /// <summary>
        /// Installe le pilote d'un périphérique
        /// </summary>
        /// <param name="device">Périphérique </param>
        /// <param name="script">Script d'installation</param>
        /// <param name="fullInstallation">Si vrai, installation obligatoire</param>
        public void Install(CompositeDevice device, InstallationPlatform script, bool fullInstallation)
        {
            // DeviceId is stored separately because Device can be replaced or cleared by
            // UpdateDevice, while the id stays fixed for matching later list updates.
            Device = device;
            DeviceId = device.DeviceId;

            // The lambda returns an iterator, so none of InstallAndClose runs until waitControl
            // enumerates it.
            waitControl.Handle(device, cDevice => InstallAndClose(cDevice, script, fullInstallation));
        }

        /// <summary>
        /// A l'ouvertrue d'installation
        /// </summary>
        /// <param name="device">Périphérique</param>
        private void OnStartInstallation(CompositeDevice device)
        {
            InstallState = InstallState.InstallationRunning;
            // Auto-selection is switched off for the duration of the installation and turned back
            // on in OnEndInstallation.
            Services.AutoSelectDevice = false;

            // If the device being installed is the current dongle, the current dongle is cleared.
            if (device == Services.DongleService.CurrentDongle)
            {
                Services.DongleService.SetDongle(null, false);
            }

            // The subscription is removed in OnEndInstallation, which runs from the iterator's
            // finally block.
            Services.DevicesService.DevicesListUpdated += devicesService_DevicesListUpdated;
        }

        /// <summary>
        /// A la fermeture du l'installation
        /// </summary>
        /// <param name="device">Périphérique</param>
        private void OnEndInstallation(CompositeDevice device)
        {
            Services.DevicesService.DevicesListUpdated -= devicesService_DevicesListUpdated;
            // Moving out of InstallationRunning here matters because Close follows right after;
            // OnInternalClosing would otherwise ask for confirmation.
            InstallState = InstallState.InstallationPending;
            Services.AutoSelectDevice = true;

            ((IRefreshService)Services.DevicesService).RefreshImmediatly(true);
        }

        /// <summary>
        /// Quand la liste des périphériques a changé
        /// </summary>
        private void devicesService_DevicesListUpdated(object sender, ElementsChangedEventArgs<CompositeDevice> e)
        {
            // The list update is passed to TaskManager.InvokeInBackgroundUI rather than applied
            // directly in the handler.
            TaskManager.InvokeInBackgroundUI(() => UpdateDevice(e));
        }

        /// <summary>
        /// Mise à jour du périphérique en cours
        /// </summary>
        /// <param name="e">Périphérique</param>
        private void UpdateDevice(ElementsChangedEventArgs<CompositeDevice> e)
        {
            // Old is scanned before New, so a device both removed and re-added ends up pointing at
            // the new instance. For example, id "A" in both lists leaves Device first null and
            // then the new "A" instance.
            foreach (CompositeDevice device in e.Old)
            {
                if (device.DeviceId == DeviceId)
                {
                    Device = null;
                    break;
                }
            }

            foreach (CompositeDevice device in e.New)
            {
                if (device.DeviceId == DeviceId)
                {
                    Device = device;
                    break;
                }
            }
        }

        /// <summary>
        /// Lance l'installation du périphérique
        /// </summary>
        /// <param name="device">Périphérique</param>
        /// <param name="script">Script d'installation</param>
        /// <param name="fullInstallation">Si vrai, installation obligatoire</param>
        private IEnumerable<string> InstallAndClose(CompositeDevice device, InstallationPlatform script, bool fullInstallation)
        {
            // The body runs lazily. The finally block runs when enumeration completes or the
            // enumerator is disposed, and does not run if the sequence is never enumerated.
            IDevicesService devicesService = Services.DevicesService;

            try
            {
                OnStartInstallation(device);

                CurrentActionMessage = GlobalResources.PreparingInstall;
                yield return CurrentActionMessage;

                // An InstallationException action does not stop the loop. Actions [step "Copy",
                // exception "X", step "Register"] yield PreparingInstall, "Copy", "Register" and
                // then InstallationEnd, and "X" is shown as a warning between the two steps.
                foreach (InstallationAction action in devicesService.Install(device, script, fullInstallation))
                {
                    if (action is InstallationException)
                    {
                        // Si exception d'installation on affiche un message
                        HandleInstallationException(action.Message);
                    }
                    else
                    {
                        // sinon on affiche le message de l'action en cours
                        CurrentActionMessage = action.Message;
                        yield return CurrentActionMessage;
                    }
                }

                CurrentActionMessage = GlobalResources.InstallationEnd;
                yield return CurrentActionMessage;
            }
            finally
            {
                // Cleanup comes before Close so that InstallState is no longer InstallationRunning
                // when the closing check runs.
                OnEndInstallation(device);

                Close();
            }
        }

        /// <summary>
        /// Traite le message d'exception d'installation
        /// </summary>
        /// <param name="message">Message d'exeception de l'installation</param>
        private static void HandleInstallationException(string message)
        {
            // Empty or null messages are skipped, so only exceptions that carry text reach the
            // user.
            if (!string.IsNullOrEmpty(message))
            {
                Root.NotificationHandler.Warn(null, WindowIdentifiers.DefaultWarn, message);
            }
        }

        /// <summary>
        /// Avant la fermeture de la fenêtre
        /// </summary>
        protected override void OnInternalClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The close is cancelled only while the installation is running and the user declines
            // the confirmation; in any other state the window closes without a prompt.
            e.Cancel = InstallState == InstallState.InstallationRunning && !Ask(WindowIdentifiers.DefaultAsk, GlobalResources.CloseInstallConfirmation, false);

            base.OnInternalClosing(e);
        }

        /// <summary>
        /// Après la fermeture de la fenêtre
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // The closed flag is copied to waitControl after the base handling has run.
            waitControl.IsClosed = IsClosed;
        }
    }
}
