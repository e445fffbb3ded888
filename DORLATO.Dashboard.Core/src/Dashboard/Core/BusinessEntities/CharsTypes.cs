using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Kinds of characters a password may hold, as bits that combine: AlphaNum is Alphabetic and
    /// Numeric, All is every kind. Alpha and Num are other names of Alphabetic and Numeric.
    /// </summary>
    [Flags]
    public enum CharsTypes
    {
        None = 0,
        Alphabetic = 0x1,
        Numeric = 0x2,
        Other = 0x4,
        AlphaNum = Alphabetic | Numeric,
        All = Alphabetic | Numeric | Other,

        Alpha = Alphabetic,
        Num = Numeric,
    }
}
