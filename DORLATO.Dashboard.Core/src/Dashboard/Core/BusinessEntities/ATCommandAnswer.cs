using System.Text.RegularExpressions;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Reply of the modem to one AT command: the reply line that was kept and the result of
    /// matching the command's pattern against it.
    /// </summary>
    public class ATCommandAnswer
    {
        /// <summary>
        /// A null match is stored as Match.Empty, so PatternMatch.Success can always be read.
        /// </summary>
        public ATCommandAnswer(string line, Match patternMatch)
        {
            Line = line;
            PatternMatch = patternMatch ?? Match.Empty;
        }

        /// <summary>
        /// Gets the reply line; null or empty when the modem answered with no text.
        /// </summary>
        public string Line { get; private set; }

        /// <summary>
        /// Gets the match of the command's pattern against the reply.
        /// </summary>
        public Match PatternMatch { get; private set; }
    }
}
