using System;

namespace DORLATO.Dashboard.Core.Exceptions
{
    /// <summary>
    /// Generic class for SIM exceptions.
    /// </summary>
    public abstract class SimException : BaseException
    {
        /// <summary>
        /// Gets or sets the priority of the exception.
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the exception is fatal.
        /// </summary>
        public bool IsFatal { get; set; }

        /// <summary>
        /// Constructs an instance of <see cref="SimException"/> with its message property set
        /// to the given serialization information.
        /// </summary>
        /// <param name="message">String at the place of exception.</param>
        protected SimException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructs an instance of <see cref="SimException"/> with its message property and inner exceptions properties
        /// set to the given serialization information and the provided <see cref="Exception"/> instance.
        /// </summary>
        /// <param name="message">String at the place of exception.</param>
        /// <param name="innerException">Exception that caused current exception.</param>
        protected SimException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
