/*
 * Writes one message line to a trace output.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface ITraceHelper
    {
        void WriteLine(string message);

    }
}
