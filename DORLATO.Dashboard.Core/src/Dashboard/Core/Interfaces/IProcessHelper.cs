using System;
namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Interface that defines methods to use to execute actions.
    /// </summary>
    public interface IProcessHelper : IAdminProcessHelper
    {
        /// <summary>
        /// Registers the given name and path for automatic start; the name is the key that
        /// IsAutoRun checks.
        /// </summary>
        void SetAutoRun(string name, string path);
        bool IsAutoRun(string name);
        /// <summary>
        /// Dispose the returned object to end the redirection context, ideally with a using block
        /// so it ends even on failure.
        /// </summary>
        IDisposable CreateDisableFsRedirectionContext();
        void KillCurrentProcess();
    }
}
