using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// The arguments the application was started with, by name (case ignored). "name=value",
    /// "/name:value" and "-name:value" give a value; a bare "name", "/name" or "-name" gives an
    /// empty value. When a name is given twice, the last one wins.
    /// </summary>
    internal sealed class CommandArgumentsService : MinimalService, ICommandArgumentsService
    {
        private readonly Dictionary<string, string> arguments = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public override string FriendlyName
        {
            get { return "Command arguments service"; }
        }

        /// <summary>
        /// Reads the arguments of the process (the program's own path excluded).
        /// </summary>
        public void Initialize()
        {
            string[] commandLine = Environment.GetCommandLineArgs();
            var args = new string[Math.Max(0, commandLine.Length - 1)];
            Array.Copy(commandLine, 1, args, 0, args.Length);
            Initialize(args);
        }

        /// <summary>
        /// Reads the given arguments instead of those of the process.
        /// </summary>
        public void Initialize(IEnumerable<string> args)
        {
            lock (arguments)
            {
                arguments.Clear();
                foreach (string argument in args)
                {
                    string text = (argument ?? string.Empty).Trim();
                    if (text.StartsWith("/", StringComparison.Ordinal) || text.StartsWith("-", StringComparison.Ordinal))
                    {
                        text = text.TrimStart('/', '-');
                    }

                    int separator = text.IndexOfAny(new[] { '=', ':' });
                    string name = separator < 0 ? text : text.Substring(0, separator);
                    string value = separator < 0 ? string.Empty : text.Substring(separator + 1);
                    if (name.Length > 0)
                    {
                        arguments[name] = value;
                    }
                }
            }
        }

        public bool TryGetValue(string key, out string result)
        {
            lock (arguments)
            {
                return arguments.TryGetValue(key ?? string.Empty, out result);
            }
        }
    }
}
