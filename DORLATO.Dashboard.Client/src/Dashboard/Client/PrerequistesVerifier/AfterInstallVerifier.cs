/*
 * Runs the post-install steps lazily as an iterator: each yielded string is a status message, and
 * the work after it runs only when the caller asks for the next item. It registers the main
 * assembly for USB autorun, refreshes the device list, then validates each device and installs
 * drivers where needed. An optional callback is told which device is being handled before its
 * install messages appear.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.PrerequistesVerifier
{
    internal class AfterInstallVerifier
    {
        #region props

        public Procedure<CompositeDevice> SetCurrentDeviceHandler
        {
            get; set;
        }

        #endregion
        #region business methods

        public IEnumerable<string> DoWork()
        {
            var services = Factory.Instance.Library.Services;

            #region Usbautorun

            // The message comes out before the registration it announces, so a caller can show it
            // while the work runs.
            yield return GlobalResources.UsbAutoRun;
            services.ProcessHelper.RegisterForUsbAutoRun(App.MainAssembly.Location);

            #endregion

            #region devices operations & install if needed

            services.DevicesService.RefreshImmediatly(true);

            // The loop walks a copy, so changes to Devices during the loop don't affect which
            // devices are visited.
            var devicesToHandle = new List<CompositeDevice>(services.DevicesService.Devices);

            foreach (var device in devicesToHandle)
            {
                device.Validate();

                // Skips devices that are no longer listed after validation.
                if (services.DevicesService.Devices.Contains(device))
                {
                    foreach (var step in HandleDevice(services.DevicesService, device))
                    {
                        yield return step;
                    }
                }
            }

            #endregion

            yield return GlobalResources.InstallationEnd;
        }

        private IEnumerable<string> HandleDevice(IDevicesService devicesService, CompositeDevice device)
        {
            if (SetCurrentDeviceHandler != null)
            {
                SetCurrentDeviceHandler(device);
            }

            // A device with this vendor ID is installed even when it is valid.
            if (!device.IsValid || device.VendorId == ClientResources.SamsungVendorId)
            {
                foreach (var w in devicesService.Install(device, false))
                {
                    yield return w.Message;
                }
            }
        }

        #endregion
    }
}
