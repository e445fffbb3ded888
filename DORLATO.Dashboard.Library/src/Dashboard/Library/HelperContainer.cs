/*
 * Holds four shared helper references and a list of registered devices that several threads may
 * use at once. Each helper is stored and returned as is through its own get and set pair, with no
 * checks and no locking. The device list is guarded by syncRoot. RegisterDevice keeps at most one
 * entry per equal device, and GetRegisteredDevices hands out a snapshot so a caller can enumerate
 * it while others keep registering.
 */
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Holds the helpers that the driver installation works with, and the valid devices seen by
    /// the devices service.
    /// </summary>
    internal sealed class HelperContainer
    {
        /// <summary>
        /// Guards only registeredDevices; the helper fields below are read and written without it.
        /// </summary>
        private readonly object syncRoot = new object();
        private readonly List<CompositeDevice> registeredDevices = new List<CompositeDevice>();
        /// <summary>
        /// A setter may store null, and the matching getter then returns null.
        /// </summary>
        private IDevicesHelper devicesHelper;
        private IProcessLauncherHelper processLauncherHelper;
        private IProcessHelper processHelper;
        private INotificationHandler notificationHandler;

        public IDevicesHelper GetDevicesHelper()
        {
            return devicesHelper;
        }

        public void SetDevicesHelper(IDevicesHelper value)
        {
            devicesHelper = value;
        }

        public IProcessLauncherHelper GetProcessLauncherHelper()
        {
            return processLauncherHelper;
        }

        public void SetProcessLauncherHelper(IProcessLauncherHelper value)
        {
            processLauncherHelper = value;
        }

        public IProcessHelper GetProcessHelper()
        {
            return processHelper;
        }

        public void SetProcessHelper(IProcessHelper value)
        {
            processHelper = value;
        }

        public INotificationHandler GetNotificationHandler()
        {
            return notificationHandler;
        }

        public void SetNotificationHandler(INotificationHandler value)
        {
            notificationHandler = value;
        }

        /// <summary>
        /// Records a valid device; the same device (CompositeDevice.Equals) is kept once, as its
        /// latest instance.
        /// </summary>
        public void RegisterDevice(CompositeDevice device)
        {
            // Null is ignored, so the list never holds a null entry.
            if (device == null)
            {
                return;
            }

            lock (syncRoot)
            {
                // IndexOf finds the match through CompositeDevice.Equals by scanning the list in
                // order.
                int index = registeredDevices.IndexOf(device);
                if (index >= 0)
                {
                    // Replacing in place keeps the position of the first registration: register A,
                    // then B, then A2 equal to A, and the list is [A2, B].
                    registeredDevices[index] = device;
                }
                else
                {
                    registeredDevices.Add(device);
                }
            }
        }

        /// <summary>
        /// A copy of the devices registered so far.
        /// </summary>
        public IList<CompositeDevice> GetRegisteredDevices()
        {
            lock (syncRoot)
            {
                // The copy is made under the lock, so a later RegisterDevice never changes a list
                // already returned.
                return new List<CompositeDevice>(registeredDevices);
            }
        }
    }
}
