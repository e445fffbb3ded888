using System.Globalization;

namespace DORLATO.Dashboard.Core.Helpers
{
    /// <summary>
    /// String shortcuts for text meant for traces and logs, so formatted with the invariant
    /// culture.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Same as string.Format with the invariant culture: "{0}-{1}".FormatWith(1, 2) gives "1-2".
        /// </summary>
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>
        /// RegexHelper.IsRegexMatch on this string: false when only one of text and pattern is null.
        /// </summary>
        public static bool IsRegexMatch(this string input, string pattern)
        {
            return RegexHelper.IsRegexMatch(input, pattern);
        }
    }
}
