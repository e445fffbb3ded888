using BaseException = DORLATO.Dashboard.Core.Exceptions.BaseException;

namespace DORLATO.DashBoard.Core.Exceptions
{
    using System;

    using DORLATO.DashBoard.Core.Properties;

    /// <summary>
    /// Base exception for updates.
    /// </summary>
    public class UpdateException : BaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Sourse exception.</param>
        public UpdateException(string message, Exception innerException) : base(message ?? Resources.UpdateFailed, innerException)
        {            
        }
    }
}
