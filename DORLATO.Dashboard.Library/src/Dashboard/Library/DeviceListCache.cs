using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// The devices found by the last scan of the hardware, and when it ran.
    /// </summary>
    internal sealed class DeviceListCache
    {
        private readonly object syncRoot = new object();
        private IList<CompositeDevice> devices = new List<CompositeDevice>();
        private DateTime? lastUpdate;

        /// <summary>
        /// Replaces the cached devices with those of a new scan.
        /// </summary>
        public void UpdateAllState(IList<CompositeDevice> scannedDevices)
        {
            lock (syncRoot)
            {
                devices = new List<CompositeDevice>(scannedDevices ?? new CompositeDevice[0]);
                lastUpdate = DateTime.Now;
            }
        }

        /// <summary>
        /// A copy of the devices of the last scan.
        /// </summary>
        public IList<CompositeDevice> GetDevices()
        {
            lock (syncRoot)
            {
                return new List<CompositeDevice>(devices);
            }
        }

        /// <summary>
        /// When the last scan was stored; null before the first one.
        /// </summary>
        public DateTime? GetLastUpdate()
        {
            lock (syncRoot)
            {
                return lastUpdate;
            }
        }
    }
}
