/*
 * Serializable snapshot of a process id and, when the process had already exited at construction,
 * its exit code. It accepts either a raw Process or an IProcessWrapper and reads both in the same
 * way.
 */
using System.Diagnostics;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Stocke les informations pour un process donné
    /// </summary>
    [System.Serializable]
    public class ProcessInfo
    {
        public int ProcessId
        {
            get;
            set;
        }

        /// <summary>
        /// Null when the process was still running at construction, since ExitCode is read only
        /// after HasExited, or when the parameterless constructor was used.
        /// </summary>
        public int? ExitCode
        {
            get;
            set;
        }

        public ProcessInfo()
        {
        }

        public ProcessInfo(IProcessWrapper process)
        {
            ProcessId = process.Id;
            if (process.HasExited)
                ExitCode = process.ExitCode;
        }

        public ProcessInfo(Process process)
        {
            ProcessId = process.Id;
            if (process.HasExited)
                ExitCode = process.ExitCode;
        }
    }
}
