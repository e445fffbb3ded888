namespace DORLATO.Dashboard.Library
{
    using System;
    using System.Threading;
    using DORLATO.Dashboard.Core;
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.Common;
    using DORLATO.Dashboard.Core.Helpers;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.Core.Library;
    using DORLATO.DashBoard.Core.BusinessEntities;
    using DORLATO.Dashboard.Library.Properties;

    /// <summary>
    /// A service that manages Windows Update mechanism for hardware components
    /// </summary>
    internal sealed class WindowsUpdateService : MinimalService, IWindowsUpdateService
    {
        /// <summary>
        /// To protect concurrent access
        /// </summary>
        private readonly object queueLock;

        /// <summary>
        /// The device service
        /// </summary>
        private IDevicesService deviceService;

        /// <summary>
        /// The process helper that allows to elevate privilege for some operation
        /// </summary>
        private IProcessHelper processHelper;

        /// <summary>
        /// The Task manager that allows to simulate running task on background thread through its queue mechanism
        /// </summary>
        private ITaskManager taskManager;

        /// <summary>
        /// The Device helper that allows to query Device state
        /// </summary>
        private IDevicesHelper deviceHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsUpdateService"/> class.
        /// </summary>
        public WindowsUpdateService()
        {
            this.queueLock = new object();

            // The device helper is created here rather than injected, because its setter is
            // private. The other dependencies must be set through their setters before Initialize
            // or OnStopped runs.
            this.SetDevicesHelper(DORLATO.DashBoard.Core.Factory.Instance.Helpers.CreateDeviceHelper());
        }

        /// <summary>
        /// Gets the device service used to detect if a driver is being installed.
        /// </summary>
        /// <returns>The device manager</returns>
        public IDevicesService GetDevicesService()
        {
            return this.deviceService;
        }

        /// <summary>
        /// Sets the device service used to detect if a driver is being installed.
        /// </summary>
        /// <param name="value">The device service</param>
        public void SetDevicesService(IDevicesService value)
        {
            this.deviceService = value;
        }

        /// <summary>
        /// Allows to use an administrator mode process.
        /// </summary>
        /// <returns>The process helper</returns>
        public IProcessHelper GetProcessHelper()
        {
            return this.processHelper;
        }

        /// <summary>
        /// Sets the administrator process helper.
        /// </summary>
        /// <param name="value">The process helper</param>
        public void SetProcessHelper(IProcessHelper value)
        {
            this.processHelper = value;
        }

        /// <summary>
        /// Gets task manager used to execute tasks.
        /// </summary>
        /// <returns>The task manager</returns>
        public ITaskManager GetTaskManager()
        {
            return this.taskManager;
        }

        /// <summary>
        /// Sets the task manager.
        /// </summary>
        /// <param name="value">The task manager</param>
        public void SetTaskManager(ITaskManager value)
        {
            this.taskManager = value;
        }

        /// <summary>
        /// Gets the device helper.
        /// </summary>
        /// <value>The device helper.</value>
        protected IDevicesHelper GetDevicesHelper()
        {
            return this.deviceHelper;
        }

        /// <summary>
        /// Sets the device helper.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetDevicesHelper(IDevicesHelper value)
        {
            this.deviceHelper = value;
        }

        /// <summary>
        /// Gets a friendly human-readable name of the service.
        /// </summary>
        /// <value>The friendly name of the service.</value>
        public override string FriendlyName
        {
            get
            {
                return Resources.WindowsUpdateService;
            }
        }

        /// <summary>
        /// Method to call when someone requests to stop service.
        /// This will also send an event if someone subscribes to Stopped event.
        /// </summary>
        protected override void OnStopped()
        {
            // This rollback runs on every stop, even if the setting was never turned off, so the
            // automatic driver search is not left disabled when the service stops.
            this.GetProcessHelper().RollbackWindowsUpdateForDrivers();

            base.OnStopped();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // From here on, every device notification can queue the background monitor. Calling
            // this more than once subscribes the handler more than once.
            this.GetDevicesService().DeviceNotification += this.UpdateDeviceMode;
        }

        /// <summary>
        /// Updates the device mode.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void UpdateDeviceMode(object sender, EventArgs e)
        {
            // Work is queued only while an installation is running. Each task shares queueLock,
            // which the task manager uses to keep concurrent runs of the monitor apart.
            if (this.GetDevicesHelper().IsInstalling())
            {
                this.GetTaskManager().ExecuteBackground(this.queueLock, this.BackgroundModeMonitor);
            }
        }

        /// <summary>
        /// Backgrounds the mode monitor.
        /// </summary>
        private void BackgroundModeMonitor()
        {
            if (this.AreDevicesInError())
            {
                // The rollback sits in finally so that the driver search is restored even if the
                // deactivation or the wait throws.
                try
                {
                    TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch06, "WindowsUpdateService ==> Begin activation of Windows Update for Driver.");
                    // This message says "activation", but the call deactivates Windows Update for
                    // drivers while the operator's devices are in error.
                    this.GetProcessHelper().DeactivateWindowsUpdateForDrivers();
                    this.WaitForInstallToFinish();
                }
                finally
                {
                    TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch06, "WindowsUpdateService ==> Begin rollback of Windows Update for Driver.");
                    this.GetProcessHelper().RollbackWindowsUpdateForDrivers();
                }
            }
        }

        /// <summary>
        /// Determines whether there is at least one device in Error in the Device Manager.
        /// </summary>
        /// <returns>true if there is at least one device in Error in the Device Manager.</returns>
        private bool AreDevicesInError()
        {
            foreach (var device in this.GetDevicesHelper().GetAllDevices())
            {
                // Only devices whose instance ID passes CompositeDevice.IsCorp are checked. Errors
                // on any other device never trigger the deactivation.
                if (CompositeDevice.IsCorp(device.InstanceId))
                {
                    // A device counts as failed if its install state is Error or its problem is
                    // DeviceFailed (a problem code, not a flag). The first one found ends the scan.
                    if (device.InstallState == InstallState.Error || device.Problem == DeviceProblem.DeviceFailed)
                    {
                        TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch06, "WindowsUpdateService ==> At least one device is in Error State (InstanceID:{0}, State:{1}, Problem:{2}).", device.InstanceId, device.InstallState, device.Problem);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Waits for install to finish until timeout.
        /// </summary>
        private void WaitForInstallToFinish()
        {
            TimeSpan defaultInstallationTimeout = InstallSettings.Default.DefaultInstallationTimeout;
            TimeSpan timeout = InstallSettings.Default.BreakInstallationTimeout;
            // The loop keeps going until no installation is reported. Each pass waits up to the
            // default installation time and then sleeps for the full break timeout, so a single
            // pass lasts at least BreakInstallationTimeout.
            while (this.GetDevicesHelper().IsInstalling())
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch06, "WindowsUpdateService ==> Driver Installation is in progress, waiting until expected installation time {0}...", defaultInstallationTimeout);
                this.GetDevicesHelper().WaitForInstallationEnd(defaultInstallationTimeout);
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch06, "WindowsUpdateService ==> Driver Installation should be complete, waiting for device... (will stop waiting in {0})", timeout);
                Thread.Sleep(timeout);
            }

            // This line is logged at Error level every time the loop exits, including when the
            // installation simply finished.
            TraceWriter.WriteLine(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch06, "WindowsUpdateService ==> Time elapsed...");
        }
    }
}
