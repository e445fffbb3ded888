using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// A modem line that can arrive outside the reply to a command (an unsolicited result code
    /// such as "+CREG: 1" or an error such as "+CME ERROR: 10"), recognised by a regular
    /// expression and handed to an action. A command can disable some answers for its own run
    /// (CmdExecutionParams.DisabledAsyncAnswers) so that its reply is not taken for one.
    /// </summary>
    public class AsyncSimAnswer
    {
        private readonly Regex _regex;

        /// <summary>
        /// The pattern is matched without regard to case, like command replies.
        /// </summary>
        public AsyncSimAnswer(string pattern, Procedure<string> action)
        {
            Pattern = pattern;
            Action = action;
            _regex = new Regex(pattern, RegexOptions.IgnoreCase);
        }

        public string Pattern { get; private set; }

        /// <summary>
        /// Gets or sets what is done with a matching line; null means the line is only recognised.
        /// </summary>
        public Procedure<string> Action { get; set; }

        /// <summary>
        /// Returns false for a null line or a line that does not match; otherwise runs Action (when
        /// set) with the line and returns true.
        /// </summary>
        public bool TryHandle(string line)
        {
            if (line == null || !_regex.IsMatch(line))
            {
                return false;
            }

            var action = Action;
            if (action != null)
            {
                action(line);
            }

            return true;
        }
    }
}
