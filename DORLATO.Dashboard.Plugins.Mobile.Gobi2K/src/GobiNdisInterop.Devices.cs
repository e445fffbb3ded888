using System;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;

namespace DORLATO
{
    internal sealed partial class GobiNdisInterop
    {
        private const uint MaximumDevices = 16;

        /// <summary>
        /// The device the API enumerates under this name, or, with no name, the first one; null
        /// when there is none.
        /// </summary>
        private DeviceIdentifier? GetInformationModem(string friendlyName)
        {
            uint count = MaximumDevices;
            var devices = new DeviceIdentifier[MaximumDevices];
            if (QcWwanNative.NdisEnumerateDevices(ref count, devices) != 0)
            {
                return null;
            }

            for (int i = 0; i < count; i++)
            {
                if (string.IsNullOrEmpty(friendlyName) || string.Equals(devices[i].Id, friendlyName, StringComparison.OrdinalIgnoreCase))
                {
                    return devices[i];
                }
            }

            return null;
        }
    }
}
