/*
 * Try-style lookup of a process's path, returned through the out name parameter.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System.Diagnostics;
    public interface IPathsHelper
    {
        bool TryGetProcessPath(Process process, out string name);
    }
}
