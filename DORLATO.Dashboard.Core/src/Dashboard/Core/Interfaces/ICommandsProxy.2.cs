/*
 * Runs single string commands, or a function as one locked set, returning its result.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface ICommandsProxy
    {
        R RunLockedCommandsSet<R>(Function<R> function);

        string Execute(string command);
    }
}
