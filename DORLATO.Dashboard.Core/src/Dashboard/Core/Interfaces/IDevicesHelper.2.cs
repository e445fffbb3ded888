/*
 * Lists all devices, tells whether an installation is running, waits up to a timeout for it to
 * end, and reports 64-bit.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IDevicesHelper
    {
        IEnumerable<DeviceInfo> GetAllDevices();

        bool IsInstalling();

        bool WaitForInstallationEnd(TimeSpan timeout);

        bool Is64Bit { get; }
    }
}
