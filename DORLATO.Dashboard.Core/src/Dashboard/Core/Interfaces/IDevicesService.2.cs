/*
 * Service for detected composite devices: it keeps the device list, refreshes it, raises events
 * when the list is refreshed or its elements change, and installs drivers from a per-device
 * installation platform script.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;
using CompositeDevice = DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice;
using DORLATO.DashBoard.Core.BusinessEntities.Installation;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IDevicesService : IService
    {
		string DriversPath{ get; set; }
        CompositeDevice SimulatedDevice { get; set; }

        IList<CompositeDevice> Devices
        {
            get;
        }

        bool IsDetecting
        {
            get;
        }

        ITaskManager TaskManager
        {
            get;
        }

        INotificationHandler NotificationHandler
        {
            get;
            set;
        }
        
        event EventHandler DevicesListRefreshed;

        event EventHandler<ElementsChangedEventArgs<CompositeDevice>> DevicesListUpdated;

        void Refresh();
		
		void RefreshImmediatly();

        /// <summary>
        /// Has the shape of a window message hook (hwnd, msg, wParam, lParam, ref handled), so it
        /// can be attached to a window to receive device messages.
        /// </summary>
        IntPtr DevicesEventsCallBack(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled);

		/// <summary>
		/// Needs only the path and ids of ICompositeDeviceIdentifier, not a full CompositeDevice.
		/// </summary>
		bool IsInstalling(ICompositeDeviceIdentifier device);

		InstallationPlateform GetScript(CompositeDevice device);

        /// <summary>
        /// The two Install overloads differ in whether the caller passes the InstallationPlateform;
        /// GetScript gives one for a device, and executeOptionals is passed to both.
        /// </summary>
        IEnumerable<InstallationAction> Install(CompositeDevice device, bool executeOptionals);

        IEnumerable<InstallationAction> Install(CompositeDevice device, InstallationPlateform plateform, bool executeOptionals);
    }
}
