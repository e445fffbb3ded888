/*
 * Declares a settable root directory and two operations, each taking a source and a destination
 * string.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IFilesHelper
    {
        string RootDirectory { get; set; }

        void CopyFileContent(string source, string destination);

        void MoveFileContent(string source, string destination);
    }
}
