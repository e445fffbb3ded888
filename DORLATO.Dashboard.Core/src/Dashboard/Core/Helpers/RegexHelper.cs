using System.Text.RegularExpressions;

namespace DORLATO.Dashboard.Core.Helpers
{
    //summary	
    //	This class holds functions that wrap the .NET standard ones
    //	to enable to use regular expressions easily and locate pieces of
    //	text in strings
    //
    public static class RegexHelper
    {
    
        //summary	
        //	Constant for matching text delimited by "" characters.
        //
        public const string RegexTextPattern = "\"([^\"]*)\"";

        public static bool IsRegexMatch(string input, string pattern)
        {
            return IsRegexMatch(input, pattern, RegexOptions.None);
        }
        
        /// <summary>
        /// Returns true only when both input and pattern are null; one null alone gives false.
        /// </summary>
        public static bool IsRegexMatch(string input, string pattern, RegexOptions options)
        {
            if(input != null && pattern != null)
                return Regex.IsMatch(input, pattern, options);
            return input == null && pattern == null;
        }
        
        public static Match RegexMatch(string input, string pattern)
        {
            return RegexMatch(input, pattern, RegexOptions.None);
        }
        
        public static Match RegexMatch(string input, string pattern, RegexOptions options)
        {
            if(input != null && pattern != null)
                return Regex.Match(input, pattern, options);
            // A null input or pattern gives Match.Empty, whose Success is false.
            return Match.Empty;
        }

        public static MatchCollection RegexMatches(string input, string pattern)
        {
            return RegexMatches(input, pattern, RegexOptions.None);
        }
        
        public static MatchCollection RegexMatches(string input, string pattern, RegexOptions options)
        {
            if(input != null && pattern != null)
                return Regex.Matches(input, pattern, options);
            // Unlike the other helpers this returns null on null input, so callers must check
            // before enumerating.
            return null;
        }
    }
}
