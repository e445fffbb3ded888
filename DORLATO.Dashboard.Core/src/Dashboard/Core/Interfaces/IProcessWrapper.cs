/*
 * Presents a process as its id, exit state and exit code, with waiting and closing.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IProcessWrapper
    {
        int Id { get; }
        bool HasExited { get; }
        int ExitCode { get; }
        void WaitForExit();
        void Close();
    }
}
