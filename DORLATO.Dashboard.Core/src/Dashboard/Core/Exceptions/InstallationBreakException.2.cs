using BaseException = DORLATO.Dashboard.Core.Exceptions.BaseException;

namespace DORLATO.DashBoard.Core.Exceptions
{
    /// <summary>
    /// Exception class for TDM/Vidi installation breaking.
    /// </summary>
    public class InstallationBreakException : BaseException
    {
        /// <summary>
        /// Initializes a new instance of the "InstallationBreakException" class.
        /// </summary>
        public InstallationBreakException()
        {            
        }

        /// <summary>
        /// Initializes a new instance of the "InstallationBreakException" class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public InstallationBreakException(string message) : base(message)
        {            
        }
    }
}
