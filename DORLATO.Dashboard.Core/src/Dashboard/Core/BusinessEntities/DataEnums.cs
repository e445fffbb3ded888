/*
 * Unit kinds and multipliers for data sizes and times: decimal and binary prefix constants, and
 * byte factors that XML serializes as single letters.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public enum UnitType
    {
        Volume,
        Time,
        BytesSpeed,
        BitsSpeed
    }

    public enum TimeUnit
    {
        Seconds,
        Minutes,
        Hours,
        Days
    }

    public static class UnitBase10
    {
        public const int Kilo = 1000;
        public const int Mega = Kilo*1000;
        public const int Giga = Mega*1000;
        public const long Tera = Giga*1000l;
    }

    public static class UnitBase2
    {
        public const int Kilo = 1024;
        public const int Mega = Kilo*1024;
        public const int Giga = Mega*1024;
        /// <summary>
        /// Giga times 1024l is computed in long, giving 1099511627776; as an int product it would
        /// overflow.
        /// </summary>
        public const long Tera = Giga*1024l;
    }

    /// <summary>
    /// The enum is backed by long so that TeraBytes fits; its factors use the binary constants.
    /// </summary>
    public enum UnitFactor : long
    {
        [XmlEnum("B")] Bytes = 1,
        [XmlEnum("K")] KiloBytes = UnitBase2.Kilo,
        [XmlEnum("M")] MegaBytes = UnitBase2.Mega,
        [XmlEnum("G")] GigaBytes = UnitBase2.Giga,
        [XmlEnum("T")] TeraBytes = UnitBase2.Tera,
    }
}
