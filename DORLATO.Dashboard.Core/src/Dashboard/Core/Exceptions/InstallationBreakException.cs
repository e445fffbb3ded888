/*
 * Exception with no added state: one constructor without a message and one that passes a message
 * to BaseException.
 */
namespace DORLATO.Dashboard.Core.Exceptions
{
    public class InstallationBreakException : BaseException
    {
        public InstallationBreakException()
        {
        }

        public InstallationBreakException(string message)
            : base(message)
        {
        }
    }
}
