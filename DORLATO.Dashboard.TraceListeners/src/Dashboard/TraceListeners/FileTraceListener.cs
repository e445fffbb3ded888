using System;
using System.Diagnostics;
using System.IO;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Helpers;
using Factory = DORLATO.DashBoard.Core.Factory;
using Utils = DORLATO.DashBoard.Core.Utils;

namespace DORLATO.Dashboard.TraceListeners
    {
    /// <summary>
    /// Represent a <see cref="TextWriterTraceListener" />.
    /// </summary>
    public class FileTraceListener : TextWriterTraceListener
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileTraceListener" /> class.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public FileTraceListener(string fileName)
            : base(TimeStamp(fileName))
            {
            }


        /// <summary>
        /// Initializes a new instance of the <see cref="FileTraceListener" /> class.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="name">The name.</param>
        public FileTraceListener(string fileName, string name)
            : base(TimeStamp(fileName), name)
            {
            }


        private static string TimeStamp(string fileName)
            {
            // Relative names are placed in the user's settings folder.
            string applicationPath = Factory.Instance.LocalUserConfigurationPath;
            fileName = Utils.CombinePaths(applicationPath, fileName);

            string outputPath = Path.GetDirectoryName(fileName);
            // Creates the folder on first use. CreateDirectory does nothing when the folder
            // already exists.
            Directory.CreateDirectory(outputPath);

            // The path is a composite format string with DateTime.Now as argument 0. For example
            // "trace_{0:yyyyMMdd}.log" gives one file per day, and a stray brace in the path
            // throws FormatException.
            return string.Format(fileName, DateTime.Now);
            }
        }
    }
