using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Waiting and Range share 0xC0, so Range is a mask and Waiting the full masked value.
    /// </summary>
    public enum SmsCodingScheme
    {
        Default = 0x00000000,
        Waiting = 0x000000c0,
        Unknown = 0x00000040,

        Range = 0x000000c0,

        // The names that the PDU coder of Interop uses: general data coding (00xx) and the
        // data coding / message class group (1111, under the 0xC0 mask).
        DefaultEncoding = Default,
        MessageClass = Waiting,

    }
}
