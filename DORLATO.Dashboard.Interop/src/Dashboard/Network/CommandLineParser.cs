using System.IO;
using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Interop
{
	internal sealed class CommandLineParser : ICommandLineHelper
	{
		public CommandLineParser()
		{
		}

		/// <summary>
		/// Splits a command line into program and arguments; a path that exists as a file is
		/// returned whole with empty arguments.
		/// </summary>
		public Pair<string, string> Parse(string fullPath)
		{
			string file_name;
			string file_args;

			file_name = fullPath;
			file_args = string.Empty;
			if (!File.Exists(file_name)) {
				Match match;

				// A quoted program path comes first, e.g. "\"C:\\a b\\x.exe\" -q" gives C:\a
				// b\x.exe and " -q"; arguments keep their leading space.
				match = RegexHelper.RegexMatch(file_name, "\"([^\"]*)\"(.*)");
                if (match.Success)
                {
                    file_name = match.Groups[1].Value;
                    file_args = match.Groups[2].Value;
                }
                else
                {
                    // Unquoted lines split after the first space-free token ending in a known
                    // executable extension, in any case; if none matches, the whole text is
                    // returned as the program. Group 2 is the extension, group 3 the arguments.
                    match = RegexHelper.RegexMatch(file_name, "([^\\s]*\\.(exe|com|bat|pif|cmd|scr)\\b)(.*)", RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        file_name = match.Groups[1].Value;
                        file_args = match.Groups[3].Value;
                    }
                }
			}
			return new Pair<string, string> {
				First = file_name,
				Second = file_args
			};
		}
	}
}
