namespace DORLATO.DashBoard.Core.BusinessEntities
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Represents process info.
    /// </summary>
    [Serializable]
    public class ProcessInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessInfo"/> class.
        /// </summary>
        public ProcessInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessInfo"/> class.
        /// </summary>
        /// <param name="process">
        /// The process.
        /// </param>
        public ProcessInfo(Process process)
        {
            // ExitCode may only be read after exit, as Process throws otherwise; a running process
            // leaves ExitCode null.
            if (process.HasExited)
            {
                this.ExitCode = process.ExitCode;
            }
        }

        /// <summary>
        /// Gets or sets the exit code.
        /// </summary>
        public int? ExitCode { get; set; }
    }
}
