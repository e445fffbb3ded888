/*
 * Adds device listing, an installing check and a timed wait for installation end to plug-and-play
 * rescans.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IDevicesHelper : IAdminDevicesHelper
    {
        IEnumerable<DeviceInfo> GetAllDevices();

        bool IsInstalling();

        bool WaitForInstallationEnd(TimeSpan timeout);
    }
}
