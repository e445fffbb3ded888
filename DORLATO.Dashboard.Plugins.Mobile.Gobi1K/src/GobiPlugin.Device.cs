using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO
{
    internal sealed partial class GobiPlugin
    {
        /// <summary>
        /// A device whose network card the Gobi 1000 API opens under its name.
        /// </summary>
        private static bool IsValidDevice(CompositeDevice device)
        {
            DeviceInfo card = device == null ? null : device.FirstNetworkCard;
            return card != null && !string.IsNullOrEmpty(card.FriendlyName) && NdisInteropHelperWwan.NdisInterop.IsSupported(card.FriendlyName);
        }

        /// <summary>
        /// Opens the API on the device, so that the data session's callbacks can be registered.
        /// </summary>
        private void InitializeGobiDeviceCallbacks()
        {
            DeviceInfo card = Device == null ? null : Device.FirstNetworkCard;
            NdisInteropHelperWwan.NdisInterop.OpenDevice(card == null ? null : card.FriendlyName);
        }

        private void UnregisterGobiDeviceCallbacks()
        {
            NdisInteropHelperWwan.NdisInterop.CloseDevice();
        }
    }
}
