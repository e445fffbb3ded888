namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Wrapper class for the Windows API which allows creation of processes
    /// </summary>
    public interface IProcessHelper : IAdminProcessHelper
    {        
        /// <summary>
        /// Starts a process and reports whether it started.
        /// </summary>
        bool Run(string path, string args);

        /// <summary>
        /// Registers the program under this name so it starts automatically.
        /// </summary>
        void AutoRun(string name, string path);

        bool IsAutoRun(string name);
    }
}
