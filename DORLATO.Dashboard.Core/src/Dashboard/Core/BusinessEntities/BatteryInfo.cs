using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Battery state of a battery-powered device (a mobile router): charge level and whether it is
    /// charging. Compared by value, so storing an equal reading raises no change notification.
    /// </summary>
    public struct BatteryInfo : IEquatable<BatteryInfo>
    {
        /// <summary>
        /// Gets or sets the charge level, as reported by the device's helper.
        /// </summary>
        public int Level { get; set; }

        public bool IsCharging { get; set; }

        public bool Equals(BatteryInfo other)
        {
            return Level == other.Level && IsCharging == other.IsCharging;
        }

        public override bool Equals(object obj)
        {
            return obj is BatteryInfo && Equals((BatteryInfo)obj);
        }

        public override int GetHashCode()
        {
            return (Level * 2) + (IsCharging ? 1 : 0);
        }

        public static bool operator ==(BatteryInfo first, BatteryInfo second)
        {
            return first.Equals(second);
        }

        public static bool operator !=(BatteryInfo first, BatteryInfo second)
        {
            return !first.Equals(second);
        }
    }
}
