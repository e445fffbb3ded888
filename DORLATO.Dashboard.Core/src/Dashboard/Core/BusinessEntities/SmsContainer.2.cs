/*
 * Pairs a decoded Sms with its Index, State and raw Pdu text.
 */
namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class SmsContainer
    {
        public Sms Sms { get; set; }

        public int Index { get; set; }

        public SmsState State { get; set; }

        public string Pdu { get; set; }
    }
}
