using System;
using DORLATO.DashBoard.Core.Properties;
using DORLATO.Dashboard.Core.Exceptions;

namespace DORLATO.DashBoard.Core.Exceptions
{
    /// <summary>
    /// Represents the error that occurs during the establishment
    /// of a serial port.
    /// </summary>
    public class SerialPortException : SimException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SerialPortException"/> class.
        /// </summary>
        public SerialPortException()
            : base(Resources.SerialPortError)
        {
            // Priority 1 is set the same way in both constructors and in SimGeneralException; keep
            // the values aligned if the ranking changes.
            Priority = 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialPortException"/> class
        /// with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="portName">The name of the port.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <paramref name="innerException"/> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public SerialPortException(string portName, Exception innerException)
            : base(string.Format(Resources.SerialPortOpeningError, portName, innerException.Message.Trim()), innerException)
        {
            // The message includes the inner exception's trimmed text, so a null innerException
            // throws while formatting, before this line runs.
            Priority = 1;
        }       
    }
}
