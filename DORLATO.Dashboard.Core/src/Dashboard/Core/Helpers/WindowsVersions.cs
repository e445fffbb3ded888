/*
 * Compares the running operating system's version number against fixed major and minor pairs for
 * each Windows brand, either as an exact match or as a lower bound.
 */
using System;

namespace DORLATO.Dashboard.Core.Helpers
{
    public static class WindowsVersions
    {
        private static readonly Version EightOne = new Version(6, 3);
        private static readonly Version Eight = new Version(6, 2);
        private static readonly Version Seven = new Version(6, 1);
        private static readonly Version Vista = new Version(6, 0);
        private static readonly Version Xp64Bit = new Version(5, 2);
        private static readonly Version Xp32Bit = new Version(5, 1);

        public static bool Is(WindowsBrand name)
        {
            // Only major and minor are compared, so 6.1.7601 counts as Seven. Xp accepts both 5.1
            // and 5.2.
            Version version = Environment.OSVersion.Version;
            switch (name)
            {
                case WindowsBrand.EightOne:
                    return IsSameMajorMinor(version, EightOne);
                case WindowsBrand.Eight:
                    return IsSameMajorMinor(version, Eight);
                case WindowsBrand.Seven:
                    return IsSameMajorMinor(version, Seven);
                case WindowsBrand.Vista:
                    return IsSameMajorMinor(version, Vista);
                case WindowsBrand.Xp:
                    return IsSameMajorMinor(version, Xp32Bit) || IsSameMajorMinor(version, Xp64Bit);
                default:
                    // Brands without a case return false rather than throwing.
                    return false;
            }
        }

        public static bool IsEqualOrAbove(WindowsBrand name)
        {
            // Version ordering compares major, minor, build and revision in turn. The fixed values
            // have no build, which ranks below any build, so 6.3.9600 is at least EightOne while
            // 6.2.9200 is not.
            Version version = Environment.OSVersion.Version;
            switch (name)
            {
                case WindowsBrand.EightOne:
                    return version >= EightOne;
                case WindowsBrand.Eight:
                    return version >= Eight;
                case WindowsBrand.Seven:
                    return version >= Seven;
                case WindowsBrand.Vista:
                    return version >= Vista;
                case WindowsBrand.Xp:
                    // Xp uses 5.1 as its floor, so 5.2 also qualifies.
                    return version >= Xp32Bit;
                default:
                    return false;
            }
        }

        private static bool IsSameMajorMinor(Version first, Version second)
        {
            return first.Major == second.Major && first.Minor == second.Minor;
        }
    }
}
