using System;
using System.ComponentModel;
using System.Diagnostics;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// The file of a running process; false when the process is gone or not readable (another
    /// user's, or a 64-bit one seen from a 32-bit process).
    /// </summary>
    internal class PathsHelper : IPathsHelper
    {
        public bool TryGetProcessPath(Process process, out string name)
        {
            try
            {
                name = process.MainModule.FileName;
                return true;
            }
            catch (Exception exception) when (exception is Win32Exception || exception is InvalidOperationException || exception is NotSupportedException)
            {
                name = null;
                return false;
            }
        }
    }
}
