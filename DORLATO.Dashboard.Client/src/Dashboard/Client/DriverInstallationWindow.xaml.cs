/*
 * Runs a device driver installation inside a modal window that closes itself when the installation
 * finishes. The static entry points look up the device's installation script. AutoInstallDevice
 * skips devices already being installed and scripts not marked automatic, and InstallDevice warns
 * when no script exists. Either way a new window is built on the UI thread, and Install passes the
 * InstallAndClose iterator to waitControl before showing the window modally. Each string the
 * iterator yields is a status message that also becomes the window title. While installing, the
 * window listens for device list updates so Device keeps pointing at the current object with the
 * same DeviceId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.BusinessEntities.Installation;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Client.Properties;

namespace DORLATO.DashBoard.Client
{
    /// __<summary>__
    /// Logique d'interaction pour DriverInstallationWindow.xaml
    /// __</summary>__
    public partial class DriverInstallationWindow : BaseWindow
    {
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(string), typeof(DriverInstallationWindow), new UIPropertyMetadata(null));
        public static readonly DependencyProperty DeviceProperty = DependencyProperty.Register("Device", typeof(CompositeDevice), typeof(DriverInstallationWindow), new UIPropertyMetadata(null));
        public static readonly DependencyProperty InstallStateProperty = DependencyProperty.Register("InstallState", typeof(InstallState), typeof(DriverInstallationWindow), new UIPropertyMetadata(InstallState.Undefined));
        public static readonly DependencyProperty TaskManagerProperty = DependencyProperty.Register("TaskManager", typeof(ITaskManager), typeof(DriverInstallationWindow), new UIPropertyMetadata(null));

        public InstallState InstallState
        {
            get;
            set;
        }

        public string State
        {
            get => (string)GetValue(StateProperty);
            private set => SetValue(StateProperty, value);
        }

        public CompositeDevice Device
        {
            get => (CompositeDevice)GetValue(DeviceProperty);
            set => SetValue(DeviceProperty, value);
        }

        public string DeviceId { get; set; }

        public DriverInstallationWindow()
        {
            this.InitializeComponent();
        }

        public static void AutoInstallDevice(CompositeDevice device)
        {
            // Returning early keeps an automatic install from starting while the devices service
            // already reports an installation for this device.
            if (Root.Services.DevicesService.IsInstalling(device))
            {
                TraceWriter.WriteLine(DiagnosticSwitches.Infos, "Abort auto install");
                return;
            }

            var script = Root.Services.DevicesService.GetScript(device);
            // Only scripts flagged IsAutomatic run without a user request, and they always run as
            // a partial install (fullInstallation is false).
            if (script != null && script.IsAutomatic)
            {
                InstallDevice(device, script, false);
            }
        }

        public static void InstallDevice(CompositeDevice device, bool fullInstallation)
        {
            var script = Root.Services.DevicesService.GetScript(device);
            if (script != null)
            {
                DriverInstallationWindow.InstallDevice(device, script, fullInstallation);
            }
            else
            {
                Root.NotificationHandler.Warn(DORLATO.DashBoard.Client.Properties.Resources.InstallScriptNotFound);
            }
        }

        private static void InstallDevice(CompositeDevice device, InstallationPlateform script, bool fullInstallation)
        {
            // WPF windows must be created and shown on a UI thread, so construction and Install
            // are marshalled there.
            TaskManager.InvokeInUI(delegate
            {
                DriverInstallationWindow window = new DriverInstallationWindow();
                window.Install(device, script, fullInstallation);
            });
        }

        public void Install(CompositeDevice device, InstallationPlateform script, bool fullInstallation)
        {
            this.Device = device;
            // DeviceId is kept as a separate copy so UpdateDevice can still match devices after
            // Device has been set to null.
            this.DeviceId = device.DeviceId;
            // The installation iterator is registered with waitControl before the window is shown,
            // and it receives the device passed to Handle.
            this.waitControl.Handle(device, (cDevice) => this.InstallAndClose(cDevice, script, fullInstallation));
            this.ShowModal();
        }

        private void OnStartInstallation(CompositeDevice device)
        {
            // InstallState set to Installing is what OnClosing checks before asking for
            // confirmation. Automatic device selection stays off until OnEndInstallation turns it
            // back on, and if the installed device is the default 3G device, the default is
            // cleared with no replacement.
            this.InstallState = InstallState.Installing;
            Services.AutoSelectDevice = false;

            if (device == Services.Connection3GService.DefaultDevice)
            {
                Services.Connection3GService.SetDefaultDevice(null, false);
            }

            // The subscription lasts only from here until OnEndInstallation, so device list
            // changes are tracked only during an installation.
            Services.DevicesService.DevicesListUpdated += this.devicesService_DevicesListUpdated;
        }

        private void OnEndInstallation(CompositeDevice device)
        {
            Services.DevicesService.DevicesListUpdated -= this.devicesService_DevicesListUpdated;

            this.InstallState = InstallState.None;
            Services.AutoSelectDevice = true;
            Services.DevicesService.RefreshImmediatly();
        }

        private void devicesService_DevicesListUpdated(object sender, ElementsChangedEventArgs<CompositeDevice> e)
        {
            // Device is a dependency property, so the update is handed to the task manager rather
            // than run on the event's thread.
            TaskManager.InvokeInBackgroundUI(() => this.UpdateDevice(e));
        }

        private void UpdateDevice(ElementsChangedEventArgs<CompositeDevice> e)
        {
            // Removals are handled before additions. A device removed and re-added in the same
            // event ends up as the new object, while a removal with no matching addition leaves
            // Device null.
            foreach (CompositeDevice compositeDevice in e.RemovedElements)
            {
                if (compositeDevice.DeviceId == this.DeviceId)
                {
                    this.Device = null;
                    break;
                }
            }

            foreach (CompositeDevice compositeDevice in e.NewElements)
            {
                if (compositeDevice.DeviceId == this.DeviceId)
                {
                    this.Device = compositeDevice;
                    break;
                }
            }
        }

        /// <summary>
        /// As an iterator, none of this runs until the consumer enumerates it.
        /// InstallationException actions produce a warning instead of a status. The finally block
        /// runs when enumeration completes, throws or is disposed early, so installation state is
        /// always restored.
        /// </summary>
        private IEnumerable<string> InstallAndClose(CompositeDevice device, InstallationPlateform script, bool fullInstallation)
        {
            var devicesService = Services.DevicesService;

            try
            {
                this.OnStartInstallation(device);

                yield return this.UpdateStatus(DORLATO.DashBoard.Client.Properties.Resources.PreparingInstall);

                foreach (InstallationAction action in devicesService.Install(device, script, fullInstallation))
                {
                    InstallationException installException = action as InstallationException;
                    if (installException != null)
                    {
                        HandleInstallationException(installException);
                    }
                    else
                    {
                        yield return this.UpdateStatus(action.Message);
                    }
                }

                yield return this.UpdateStatus(DORLATO.DashBoard.Client.Properties.Resources.InstallationEnd);
            }
            finally
            {
                this.OnEndInstallation(device);
                // The IsClosed check stops Close from being requested again when the window is
                // already closed. The close is marshalled through the devices service's task
                // manager.
                if (!this.IsClosed)
                {
                    devicesService.TaskManager.InvokeInUI(this.Close);
                }
            }
        }

        private string UpdateStatus(string status)
        {
            // The title is changed on the UI thread, and the same text is returned so the caller
            // can yield it as the next status.
            TaskManager.InvokeInUI(() => this.Title = status);
            return status;
        }

        private static void HandleInstallationException(InstallationException action)
        {
            // Exceptions with a null or empty message produce no warning.
            if (!string.IsNullOrEmpty(action.Message))
            {
                Root.NotificationHandler.Warn(action.Message);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Closing is cancelled only while an installation is running and the user does not
            // confirm; false is passed to Ask along with the confirmation text.
            e.Cancel = this.InstallState == InstallState.Installing && !Root.NotificationHandler.Ask(DORLATO.DashBoard.Client.Properties.Resources.CloseInstallConfirmation, false);
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // waitControl is given the window's closed state after the base handling has run.
            this.waitControl.IsClosed = this.IsClosed;
        }
    }
}
