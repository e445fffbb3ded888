/*
 * Bundles an Sms with its index, state and PDU string.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class SmsContainer
    {
        public Sms Sms {get;set;}
        public int Index { get; set; }
        public SmsState State {get;set;}
        public string Pdu {get;set;}
    }
}
