using System;
using System.Diagnostics;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library.Helpers
{
    /// <summary>
    /// Reads the full path of a running process's program.
    /// </summary>
    public sealed class PathsHelper : IPathsHelper
    {
        /// <summary>
        /// False when the process has ended or its program cannot be read (access denied).
        /// </summary>
        public bool TryGetProcessPath(Process process, out string name)
        {
            name = null;
            try
            {
                ProcessModule module = process.MainModule;
                name = module == null ? null : module.FileName;
            }
            catch (Exception)
            {
                return false;
            }
            return !string.IsNullOrEmpty(name);
        }
    }
}
