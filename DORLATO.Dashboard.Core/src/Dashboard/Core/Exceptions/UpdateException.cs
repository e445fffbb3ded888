using System;
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Core.Exceptions
{
    /// <summary>
    /// Class representing an exception during client or sim card update process.
    /// </summary>
    public class UpdateException : BaseException
    {
        #region Construction
        /// <summary>
        /// Constructs an instance of <see cref="UpdateException"/> with its message property and inner exceptions properties
        /// set to the given serialization information and the provided <see cref="Exception"/> instance.
        /// </summary>
        /// <param name="message">String at the place of exception.</param>
        public UpdateException(string message)
            : this(message, null)
        {
        }

        /// <summary>
        /// Constructs an instance of <see cref="UpdateException"/> with its message property and inner exceptions properties
        /// set to the given serialization information and the provided <see cref="Exception"/> instance.
        /// </summary>
        /// <param name="message">String at the place of exception.</param>
        /// <param name="innerException">Exception that caused current exception.</param>
        public UpdateException(string message, Exception innerException)
            : base(message ?? ErrorMessages.UpdateFailed, innerException)
        {
        }
        #endregion
    }
}
