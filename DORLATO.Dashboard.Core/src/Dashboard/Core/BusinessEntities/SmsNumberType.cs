using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Range 0x70 masks the type bits; Reserverd is the value with all three set.
    /// </summary>
    public enum SmsNumberType
    {
        Unknown = 0x00000000,
        International = 0x00000010,
        National = 0x00000020,
        SubscriberNumber = 0x00000040,
        NetworkSpecific = 0x00000030,
        AlphaNumeric = 0x00000050,
        Short = 0x00000060,
        Reserverd = 0x00000070,

        Range = 0x00000070,

        // A sender shown as a name, not as a number (the SMS pane offers no contact for it).
        TelephoneNumber = AlphaNumeric,
    }
}
