using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;

namespace DORLATO
{
    /// <summary>
    /// New messages are announced by the Gobi API's callback; the rest goes through AT commands.
    /// </summary>
    internal sealed partial class GobiATSmsHelper
    {
        private const uint DeviceStorage = 1;

        private INdisInterop NdisInterop
        {
            get { return ndisInteropHelper.NdisInterop; }
        }

        public void SetNdisInteropHelper(NdisInteropHelper helper)
        {
            ndisInteropHelper = helper;
        }

        /// <summary>
        /// The API tells the store (0 the SIM, 1 the device) and the index of the new message.
        /// </summary>
        private void OnNewSMSArrival(uint storageType, uint messageIndex)
        {
            OnSmsReceived(new SmsContainerPosition { StorageName = storageType == DeviceStorage ? "ME" : "SM", Index = (int)messageIndex });
        }
    }
}
