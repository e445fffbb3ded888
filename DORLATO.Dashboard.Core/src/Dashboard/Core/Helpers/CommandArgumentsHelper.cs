/*
 * Turns command-line arguments into a name-to-value map and builds command lines. The program path
 * is quoted by EscapeArgument using the usual Windows backslash-and-quote rules.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace DORLATO.Dashboard.Core.Helpers
{
    /// <summary>
    /// Command arguments helper.
    /// </summary>
    public static class CommandArgumentsHelper
    {
        #region Private fields
        /// <summary>
        /// Group 1 is a name made of word characters, and group 2 is everything after the first
        /// '=', provided it does not start with another '='. The (.|\n) part lets the value span
        /// newlines.
        /// </summary>
        private const string CommandArgumentPattern = @"^(\w+)=([^=](.|\n)*)$";
        #endregion

        #region Public Methods
        /// <summary>
        /// Parses command arguments into a dictionary.
        /// </summary>
        /// <param name="args">Command Arguments</param>
        /// <returns>Argument dictionnary.</returns>
        public static IDictionary<string, string> Parse(string[] args)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            // A null array throws here. A matching argument such as "mode=silent" becomes mode
            // mapped to silent; others, such as "/S", "mode=" or "mode==x", are stored whole with
            // an empty value. A repeated name keeps the last value.
            foreach (string arg in args)
            {
                Match matchValue = RegexHelper.RegexMatch(arg, CommandArgumentPattern);
                if (matchValue.Success)
                {
                    string parameter = matchValue.Groups[1].Value;
                    string value = matchValue.Groups[2].Value;
                    dict[parameter] = value;
                }
                else
                {
                    dict[arg] = string.Empty;
                }
            }
            return dict;
        }

        /// <summary>
        /// Generates a command line from a program and its arguments.
        /// </summary>
        /// <param name="appName">Application Name.</param>
        /// <param name="arguments">Arguments of the launched program.</param>
        /// <returns>Command line.</returns>
        public static string Build(string appName, string arguments)
        {
            // Trimmed first so that surrounding spaces do not defeat the quote test. A null
            // appName throws here.
            string escapedAppName = appName.Trim();
            bool escaped = escapedAppName.StartsWith("\"") && escapedAppName.EndsWith("\"");
            if (!escaped) escapedAppName = EscapeArgument(escapedAppName);

            // Without arguments the result is just the quoted program, for example
            // "\"C:\Apps\tool.exe\""; with "/S" it becomes that string followed by a space and /S.
            // The arguments are appended as given, without escaping.
            if (string.IsNullOrEmpty(arguments)) return escapedAppName;

            StringBuilder cmdLine = new StringBuilder();
            cmdLine.Append(escapedAppName);
            cmdLine.Append(' ');
            cmdLine.Append(arguments);
            return cmdLine.ToString();
        }

        /// <summary>
        /// Escapes the argument.
        /// </summary>
        /// <param name="arg">arg</param>
        /// <returns>escaped argument.</returns>
        public static string EscapeArgument(string arg)
        {
            // The capacity is only a starting size; the builder grows as backslashes are added.
            StringBuilder sb = new StringBuilder(arg.Length + 3);

            sb.Append('"');
            for (int i = 0; i < arg.Length; ++i)
            {
                char c = arg[i];
                if (c == '"')
                {
                    // Backslashes right before a quote are doubled, and one more backslash escapes
                    // the quote, so x\"y becomes x\\\"y inside the outer quotes.
                    for (int j = i - 1; j >= 0 && arg[j] == '\\'; --j)
                    {
                        sb.Append('\\');
                    }
                    sb.Append('\\');
                }

                sb.Append(c);
            }
            // Trailing backslashes are doubled so they do not escape the closing quote; C:\dir\
            // becomes "C:\dir\\". An empty argument gives a pair of quotes.
            for (int j = arg.Length - 1; j >= 0 && arg[j] == '\\'; --j)
            {
                sb.Append('\\');
            }
            sb.Append('"');

            return sb.ToString();
        }
        #endregion
    }
}
