/*
 * Refresh service tracking composite devices. It exposes the thread-safe device list, the
 * detection state and an optional simulated device, raises notification and list events, and
 * installs devices by script or by a given platform.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IDevicesService : IRefreshService
    {
        string DriversPath { get; set; }
        
        CompositeDevice SimulatedDevice { get; set; }

        IThreadSafeList<CompositeDevice> Devices { get; }

        bool IsDetecting { get; }

        ITaskManager TaskManager { get; set; }

        INotificationHandler NotificationHandler { get; set; }

        event EventHandler DeviceNotification;

        event EventHandler DevicesListRefreshed;

        event EventHandler<ElementsChangedEventArgs<CompositeDevice>> DevicesListUpdated;

        void Initialize();

        /// <summary>
        /// Its parameters match WPF's HwndSourceHook (hwnd, msg, wParam, lParam, ref handled), so
        /// it can be hooked into a window's message loop.
        /// </summary>
        IntPtr DevicesEventsCallBack(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled);

        bool IsInstalling(ICompositeDeviceIdentifier device);

        bool IsAlreadyInstalled(ICompositeDeviceIdentifier device, InstallationPlatform platform);

        InstallationPlatform GetScript(CompositeDevice device);

        /// <summary>
        /// One Install overload takes the InstallationPlatform explicitly; GetScript returns an
        /// InstallationPlatform for a device.
        /// </summary>
        IEnumerable<InstallationAction> Install(CompositeDevice device, bool executeOptionals);

        IEnumerable<InstallationAction> Install(CompositeDevice device, InstallationPlatform platform, bool executeOptionals);
    }
}
