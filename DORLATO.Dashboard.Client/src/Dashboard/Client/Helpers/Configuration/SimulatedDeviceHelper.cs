/*
 * Builds the virtual device that stands in for real hardware from the current settings and
 * publishes it to the devices service. Refresh captures whether settings are loading and schedules
 * UpdateSimulatedDevice through TaskManager.ExecuteLatest. That method takes a new id from a
 * per-instance counter and attaches BetType1 and BetType3 child entries. It then validates and
 * stores the device and, unless settings are loading, shows a status popup.
 */
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;
using System;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Resources.Client;

namespace DORLATO.Dashboard.Client.Helpers.Configuration
{
    /// <summary>
    /// Deals with simulated device settings
    /// </summary>
    class SimulatedDeviceHelper : BaseConfigurationChangesActionHelper
    {
        /// <summary>
        /// Fake device identifier
        /// </summary>
        uint _simulatedDeviceId = 0;

        /// <summary>
        /// Refresh the simulated device to reflect current setting
        /// </summary>
        public void Refresh()
        {
            // Read here rather than inside the lambda, so the scheduled update sees the loading
            // state from when Refresh was called, not from when it runs.
            bool isLoadingSettings = IsLoadingSettings;
            TaskManager.ExecuteLatest(
                GlobalSettings.Default.SimulatedDeviceQuickRefresh,
                Common.OnceToken.SimulatedDevicesRefresh,
                () => UpdateSimulatedDevice(isLoadingSettings));
        }

        /// <summary>
        /// Creates a new instance of the simulated device according to settings
        /// </summary>
        void UpdateSimulatedDevice(bool isLoadingSettings)
        {
            // When simulation is off, both identifiers are blanked. A device is still built and
            // published below, with empty child ids.
            if (!Settings.IsSimulatedDevice)
            {
                Settings.ModemFriendlyName = String.Empty;
                Settings.InteractivePort = String.Empty;
            }
            // Post-increment: the first rebuild gets id 0 and the next gets 1, so each rebuild on
            // this helper carries a fresh id.
            uint deviceId = _simulatedDeviceId++;
            string deviceDescription = String.Format(ClientResources.SimulatedFriendlyName, deviceId);
            var simulatedDevice = new CompositeDevice
            {
                Id = deviceId,
                Description = deviceDescription,
                Manufacturer = ClientResources.SimulatedDeviceManufacturer,
                VendorId = GlobalResources.SimulatedDeviceVendorId,
                ProductId = ClientResources.SimulatedDeviceProductId,
                IsVirtual = true,
            };
            // The modem child uses the friendly name setting as its id, friendly name and registry
            // value alike.
            var betType1Info = new DeviceInfo
            {
                Id = Settings.ModemFriendlyName,
                Parent = simulatedDevice.Id,
                FriendlyName = Settings.ModemFriendlyName,
                RegValue = Settings.ModemFriendlyName,
                Type = DeviceType.BetType1,
            };
            var betType3Info = new DeviceInfo
            {
                Id = Settings.InteractivePort,
                Parent = simulatedDevice.Id,
                RegValue = Settings.InteractivePort,
                Type = DeviceType.BetType3,
            };
            simulatedDevice.Devices.Add(betType1Info);
            simulatedDevice.Devices.Add(betType3Info);
            // A port equal to the Rtc setting, compared ignoring case under the current culture,
            // marks the interactive port as disabled. Any other value, including empty, leaves it
            // enabled.
            if (String.Equals(betType3Info.RegValue, GlobalSettings.Default.Rtc, StringComparison.CurrentCultureIgnoreCase))
            {
                simulatedDevice.InteractivePortDisabled = true;
            }
            // Validation happens before the device is stored in the devices service.
            simulatedDevice.Validate();
            Services.DevicesService.SimulatedDevice = simulatedDevice;
            // During settings load the device is still published, but no popup is shown.
            if (isLoadingSettings)
            {
                return;
            }
            if (Settings.IsSimulatedDevice)
            {
                Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.SimulatedDeviceUpdated);
            }
            else
            {
                Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.SimulatedDeviceDeactivated);
            }
        }
    }
}
