/*
 * SMS type codes 0 to 2; Range shares StatusReport's value, 0x02.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Sms type
    /// </summary>
    public enum SmsType : byte
    {
        Deliver = 0x00,
        Submit = 0x01,
        StatusReport = 0x02,

        Range = 0x02,
    }
}
