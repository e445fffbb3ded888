/*
 * Adds which PIN operation completed and the reported MBN_PIN_INFO. PinEventSink creates one per
 * completion and fills every field before handlers see it.
 */
using MbnApi;

namespace Broadband.Connectivity
{
    internal sealed class PinEventArgs : ModemEventArgs
    {
        private PinEventType eventType;
        private MBN_PIN_INFO pinInfo;

        public PinEventType EventType()
        {
            return eventType;
        }

        public void EventType(PinEventType value)
        {
            eventType = value;
        }

        public MBN_PIN_INFO PinInfo()
        {
            return pinInfo;
        }

        public void PinInfo(MBN_PIN_INFO value)
        {
            pinInfo = value;
        }
    }
}
