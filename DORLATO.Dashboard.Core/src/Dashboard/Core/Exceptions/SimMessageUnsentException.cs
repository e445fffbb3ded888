using System;
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Core.Exceptions
{
    /// <summary>
    /// Class representing an exception when the SIM message can not be sent.
    /// </summary>
    public class SimMessageUnsentException : SimException
    {
        #region Constructors
        /// <summary>
        /// Constructs an instance of <see cref="SimMessageUnsentException"/> with its message property set
        /// to the given serialization information.
        /// </summary>
        public SimMessageUnsentException()
            : this(ErrorMessages.SimSmsSendingFailed)
        {
        }

        /// <summary>
        /// Constructs an instance of <see cref="SimMessageUnsentException"/> with its message property set
        /// to the given serialization information and the provided <see cref="Exception"/> instance.
        /// </summary>
        /// <param name="message">String at the place of exception.</param>
        public SimMessageUnsentException(string message)
            : this(message, null)
        {
        }

        /// <summary>
        /// Constructs an instance of <see cref="SimMessageUnsentException"/> with its inner exception property set
        /// to the given serialization information and the provided <see cref="Exception"/> instance.
        /// </summary>
        /// <param name="innerException">Exception that caused current exception.</param>
        public SimMessageUnsentException(Exception innerException)
            : this(ErrorMessages.SimSmsSendingFailed, innerException)
        {
        }

        /// <summary>
        /// Constructs an instance of <see cref="SimMessageUnsentException"/> with its message property and inner exceptions properties
        /// set to the given serialization information and the provided <see cref="Exception"/> instance.
        /// </summary>
        /// <param name="message">String at the place of exception.</param>
        /// <param name="innerException">Exception that caused current exception.</param>
        public SimMessageUnsentException(string message, Exception innerException)
            : base(message, innerException)
        {
            // Every other constructor chains down to this one, so every instance gets priority 4,
            // whichever message or inner exception it was given. The parameterless and
            // inner-exception-only overloads fall back to the SMS-sending-failed text. IsFatal is
            // never set here, so it stays false unless a caller sets it.
            Priority = 4;
        }
        #endregion
    }
}
