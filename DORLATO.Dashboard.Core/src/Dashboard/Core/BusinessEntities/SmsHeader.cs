using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// MessageType 0x03 masks the low two bits; TimeStampAbsoluteFormat 0x18 is both format bits
    /// and also serves as their mask.
    /// </summary>
    [Flags]
    public enum SmsHeader : byte
    {
        Deliver = 0x00,
        Submit = 0x01,
        StatusReport = 0x02,
        MessageType = 0x03,
        TimeStampEnhancedFormat = 0x08,
        TimeStampRelativeFormat = 0x10,
        TimeStampAbsoluteFormat = 0x18,
        NoMoreMessageToSend = 0x04,
        HasStatusReport = 0x20,
        HasUserDataHeader = 0x40,
        ReplyPathExists = 0x80,

        // The names that the PDU coder of Interop uses; HeaderError is the relative validity
        // period format that its SMS-SUBMIT first octet carries.
        SmsDeliverMessage = Deliver,
        SmsSubmitMessage = Submit,
        HeaderError = TimeStampRelativeFormat,
        HasUDH = HasUserDataHeader,
    }
}
