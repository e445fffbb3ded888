using System.Globalization;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Accessor of the assembly's hidden strings. The strings are hidden and are not decoded: each
    /// method gives back the number it is given, as text.
    /// </summary>
    internal static class ResourceKeyResolver
    {
        public static string GetString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }

        public static string Resolve(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }

        public static string aue(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
