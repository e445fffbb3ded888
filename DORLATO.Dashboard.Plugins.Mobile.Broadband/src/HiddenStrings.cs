using System.Globalization;

namespace Broadband.Connectivity
{
    // The plug-in's trace and name strings are hidden behind these accessors and are not decoded
    // here: each gives back the number it is given, as text.
    internal static class StringResources
    {
        public static string kg(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }

    internal static class LocalizedText
    {
        public static string GetString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
