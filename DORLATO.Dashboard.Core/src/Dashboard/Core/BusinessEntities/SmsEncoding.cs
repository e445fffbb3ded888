using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Range 0x0C masks the encoding bits; Reserved is the value with both bits set.
    /// </summary>
    [Flags()]
    public enum SmsEncoding
    {
        Default = 0x00000000,
        EightBit = 0x00000004,
        Ucs2 = 0x00000008,
        Reserved = 0x0000000c,

        Range = 0x0000000c,

        // The names that the PDU coder of Interop uses.
        PDUASCII = Default,
        PDUBinary = EightBit,
        PDUUnicode = Ucs2,
    }
}
