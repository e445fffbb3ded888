using System.Globalization;

namespace Core
{
    /// <summary>
    /// Accessor of the assembly's hidden strings. The strings are hidden and are not decoded: the
    /// method gives back the number it is given, as text.
    /// </summary>
    internal static class StringLookup
    {
        public static string DecodeString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
