/*
 * Runs post-install steps as a lazy sequence of progress messages, and each step runs only when
 * the caller asks for the next message. It registers the main assembly for USB autorun, refreshes
 * the devices, then activates and, where needed, installs each device still listed.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Client;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Client.Properties;

namespace DORLATO.DashBoard.Client.PrerequistesVerifier
{
    /// <summary>
    /// Traitements après l'installation
    /// </summary>
    class AfterInstallVerifier
    {
        /// <summary>
        /// Procédure à appeler pour activer un appareil
        /// </summary>
        public Procedure<CompositeDevice> SetCurrentDevice { get; set; }

        /// <summary>
        /// Réalise les traitements après l'installation.
        /// </summary>
        /// <returns>Messages de progression</returns>
        public IEnumerable<String> DoWork()
        {
            IServices services = Root.Services;
            // This message is yielded before the registration it describes, so the caller can show
            // it first.
            yield return Resources.UsbAutoRun;
            ((IAdminProcessHelper)services.ProcessHelper).RegisterForUsbAutoRun(App.MainAssembly.Location);
            services.DevicesService.RefreshImmediatly();
            // The loop walks this copy, and each device is checked against the live list before it
            // is handled.
            List<CompositeDevice> devicesToHandle = new List<CompositeDevice>(services.DevicesService.Devices);
            foreach (CompositeDevice device in devicesToHandle)
            {
                device.Validate(); // for AKI
                if (services.DevicesService.Devices.Contains(device))
                {
                    foreach (string step in HandleDevice(services.DevicesService, device))
                    {
                        yield return step;
                    }
                }
            }
            yield return Resources.InstallationEnd;
        }

        private IEnumerable<String> HandleDevice(IDevicesService devicesService, CompositeDevice device)
        {
            if (SetCurrentDevice != null)
            {
                SetCurrentDevice(device);
            }

            // Valid devices from other vendors are only activated. Invalid devices and the vendor
            // named in resources also get installed.
            if (device.IsValid && device.VendorId != Resources.SamsungVendorId)
            {
                yield break;
            }
            foreach (var step in devicesService.Install(device, false))
            {
                yield return step.Message;
            }
        }
    }
}
