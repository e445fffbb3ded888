using System;
using System.Globalization;

namespace Integrity
{
    /// <summary>
    /// The strings of this assembly are hidden behind numbers and are not decoded here: each
    /// lookup gives back the number it is given, as text.
    /// </summary>
    internal static partial class LookupTables
    {
        /// <summary>
        /// Who first reached the table (recorded by the type initializer).
        /// </summary>
        [Flags]
        internal enum CallerFlags
        {
            None = 0,
            SameAssembly = 1,
            ExternalAssembly = 2,
            RuntimeInvoked = 4,
            NoCaller = 8
        }

        internal static string y(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
