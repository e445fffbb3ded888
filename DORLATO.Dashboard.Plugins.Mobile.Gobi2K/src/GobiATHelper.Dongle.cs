using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;

namespace DORLATO
{
    internal sealed partial class GobiATHelper
    {
        private static NdisInteropHelper GlobalNdisInteropHelper
        {
            get { return globalNdisInteropHelper; }
            set { globalNdisInteropHelper = value; }
        }

        /// <summary>
        /// A device whose network card the Gobi API knows by its name.
        /// </summary>
        private static bool DoesSupport(CompositeDevice device)
        {
            DeviceInfo card = device == null ? null : device.FirstNetworkCard;
            return card != null && !string.IsNullOrEmpty(card.FriendlyName) && GlobalNdisInteropHelper.NdisInterop.IsSupported(card.FriendlyName);
        }

        /// <summary>
        /// Opens the API on the device's network card, or on the first Gobi device before a device
        /// is known.
        /// </summary>
        private void RegisterDongle()
        {
            DeviceInfo card = Device == null ? null : Device.FirstNetworkCard;
            GlobalNdisInteropHelper.NdisInterop.OpenDevice(card == null ? null : card.FriendlyName);
        }

        private void UnregisterDongle()
        {
            GlobalNdisInteropHelper.NdisInterop.CloseDevice();
        }
    }
}
