using System;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    /// <summary>
    /// The state of one run of a platform's steps: the helpers the steps work through, whether the
    /// last step succeeded, whether the run was stopped, and whether a restart is awaited.
    /// </summary>
    public partial class InstallationParams
    {
        public InstallationParams()
        {
        }

        /// <summary>
        /// The steps' files are looked for in the platform's directory.
        /// </summary>
        public InstallationParams(CompositeDevice device, InstallationPlatform platform, IDevicesHelper devicesHelper,
                                  IProcessHelper processHelper, IProcessLauncherHelper processLauncherHelper,
                                  INotificationHandler notificationHandler, InstallationGroup actions)
        {
            Device = device;
            Platform = platform;
            DevicesHelper = devicesHelper;
            ProcessHelper = processHelper;
            ProcessLauncherHelper = processLauncherHelper;
            NotificationHandler = notificationHandler;
            Actions = actions;
            MainDirectory = platform != null ? platform.Path : null;
        }

        public InstallationPlatform Platform { get; private set; }

        public IDevicesHelper DevicesHelper { get; private set; }

        public IProcessHelper ProcessHelper { get; private set; }

        public IProcessLauncherHelper ProcessLauncherHelper { get; private set; }

        public INotificationHandler NotificationHandler { get; private set; }

        public InstallationGroup Actions { get; private set; }

        public bool Success { get; set; }

        public bool Aborted { get; set; }

        /// <summary>
        /// Set once a step asked the installation to go on after Windows restarts.
        /// </summary>
        public bool RebootPending { get; private set; }

        /// <summary>
        /// Raised before each step runs.
        /// </summary>
        public event EventHandler Working;

        public void NotifyWorking()
        {
            EventHandler handler = Working;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The state after the given step: a copy, so a caller holding the former state keeps it.
        /// A ContinueOnReboot step leaves a restart pending for the steps that follow.
        /// </summary>
        public InstallationParams UpdatePower(InstallationAction action)
        {
            InstallationParams next = (InstallationParams)MemberwiseClone();
            if (action is InstallationContinueOnReboot)
            {
                next.RebootPending = true;
            }
            return next;
        }
    }
}
