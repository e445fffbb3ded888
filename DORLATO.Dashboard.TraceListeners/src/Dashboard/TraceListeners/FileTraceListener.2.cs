using System;
using System.Diagnostics;
using System.IO;
using DORLATO.DashBoard.Core;

namespace DORLATO.DashBoard.TraceListeners
{
    /// <summary>
    /// Writes the trace messages to a specific file.
    /// </summary>
    public class FileTraceListener : TextWriterTraceListener
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileTraceListener"/> class.
        /// </summary>
        public FileTraceListener(string fileName) : base(TimeStamp(fileName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileTraceListener"/> class.
        /// </summary>
        public FileTraceListener(string fileName, string name) : base(TimeStamp(fileName), name)
        {
        }

        /// <summary>
        /// The name is combined with the configuration path, and its folder is created first so the
        /// writer can open the file. The full path is then used as a format string with the current
        /// time as argument 0, e.g. "log_{0:yyyyMMdd_HHmmss}.txt". Stray braces in the path make
        /// string.Format throw.
        /// </summary>
        private static string TimeStamp(string fileName)
        {
            var basePath = Factory.Instance.ConfigurationPath;

            fileName = Utils.CombinePaths(basePath, fileName);

            var directory = Path.GetDirectoryName(fileName);
            Directory.CreateDirectory(directory);

            var result = string.Format(fileName, DateTime.Now);

            return result;
        }
    }
}
