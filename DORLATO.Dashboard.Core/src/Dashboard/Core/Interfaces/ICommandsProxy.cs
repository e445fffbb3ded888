/*
 * Executes string commands for string replies; RunLockedCommandsSet runs a function and returns
 * its result.
 */
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ICommandsProxy
    {
        bool CanExecute();
        TResult RunLockedCommandsSet<TResult>(Function<TResult> function);
        string Execute(string command);
    }
}
