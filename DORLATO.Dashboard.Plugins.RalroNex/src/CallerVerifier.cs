using System.Globalization;

namespace DORLATO
{
    /// <summary>
    /// The strings of this assembly are hidden behind numbers and are not decoded here: each
    /// lookup gives back the number it is given, as text.
    /// </summary>
    internal static class CallerVerifier
    {
        public static string GetString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
