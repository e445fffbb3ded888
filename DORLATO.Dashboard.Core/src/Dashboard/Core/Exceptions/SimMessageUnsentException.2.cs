/*
 * Exception for a SIM message that failed to send; every constructor chains into the two-argument
 * one, so each instance gets Priority 4.
 */
using DORLATO.Dashboard.Core.Exceptions;
namespace DORLATO.DashBoard.Core.Exceptions
{
    public class SimMessageUnsentException : SimException
    {
        /// <summary>
        /// Uses the resource string as the default message.
        /// </summary>
        public SimMessageUnsentException() : this(Properties.Resources.SimSmsSendingFailed)
        {
        }

        public SimMessageUnsentException(string message) : this(message, null)
        {
        }

        public SimMessageUnsentException(string message, System.Exception innerException) : base(message, innerException)
        {
            Priority = 4;
        }
    }
}
