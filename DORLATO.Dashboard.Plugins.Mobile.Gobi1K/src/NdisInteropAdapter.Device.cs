using System;
using System.Text;

namespace DORLATO
{
    /// <summary>
    /// The Gobi 1000 API opens the one device there is; the adapter checks it is the one asked.
    /// </summary>
    internal sealed partial class NdisInteropAdapter
    {
        private const int DeviceIdSize = 256;

        private bool IsDeviceOpen()
        {
            return deviceOpen;
        }

        private void SetDeviceOpen(bool value)
        {
            deviceOpen = value;
        }

        private bool IsCurrentDevice(string deviceId)
        {
            var connected = new StringBuilder(DeviceIdSize);
            return QcwwanInterop.QCWWANGetConnectedDeviceID(DeviceIdSize, connected) == 0
                && (string.IsNullOrEmpty(deviceId) || string.Equals(connected.ToString(), deviceId, StringComparison.OrdinalIgnoreCase));
        }

        private uint ConnectDevice(string deviceId)
        {
            uint result = QcwwanInterop.QCWWANConnect();
            SetDeviceOpen(result == 0 && IsCurrentDevice(deviceId));
            return result;
        }
    }
}
