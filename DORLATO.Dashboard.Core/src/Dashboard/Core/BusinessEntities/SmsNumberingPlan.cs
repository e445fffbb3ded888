/*
 * Numbering plan codes in the low four bits, with Range (0x0F) as their mask. The codes are not
 * single bits: Data (3) equals Isdn | Unspecified.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    [Flags()]
    public enum SmsNumberingPlan : int
    {
        Unknown = 0x00000000,
        Isdn = 0x00000001,
        Unspecified = 0x00000002,
        Telex = 0x00000004,
        National = 0x00000008,
        Data = 0x00000003,
        Private = 0x00000009,
        Ermes = 0x0000000a,
        Reserved = 0x0000000f,

        Range = 0x0000000f,
    }
}
