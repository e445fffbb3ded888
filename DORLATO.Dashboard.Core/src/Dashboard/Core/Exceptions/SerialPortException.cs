/*
 * Serial port errors with Priority 1 in every constructor. Each message comes from resources and
 * is formatted with the port name when one is given.
 */
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Core.Exceptions
{
    public class SerialPortException : SimException
    {
        #region Constructors

        public SerialPortException()
            : base(ErrorMessages.SerialPortError)
        {
            Priority = 1;
        }

        public SerialPortException(string portName)
            : base(string.Format(ErrorMessages.SerialPortOpeningError, portName))
        {
            Priority = 1;
        }

        /// <summary>
        /// innerException must not be null, because its trimmed Message is read while the base
        /// message is built.
        /// </summary>
        public SerialPortException(string portName, System.Exception innerException)
            : base(string.Format(ErrorMessages.SerialPortOpeningErrorEx, portName, innerException.Message.Trim()), innerException)
        {
            Priority = 1;
        }

        #endregion

    }
}
