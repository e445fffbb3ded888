/*
 * An exception for mobile connections that records the connection type and, in one constructor, a
 * numeric error code. That constructor builds the message with Format before the base constructor
 * runs, choosing between two resource formats depending on whether extra information is present.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Core.Exceptions
{
    public class MobileConnectionException : BaseException
    {
        #region Public Properties

        public uint ErrorCode { get; private set; }

        public MobileConnectionType ConnectionType { get; private set; }

        #endregion

        #region Constructors

        public MobileConnectionException(MobileConnectionType connectionType, uint errorCode, string message, string moreInfo = null)
            : base(Format(errorCode, message, moreInfo))
        {
            ErrorCode = errorCode;
            ConnectionType = connectionType;
        }

        /// <summary>
        /// ErrorCode stays 0 here and the message is used exactly as given.
        /// </summary>
        public MobileConnectionException(MobileConnectionType connectionType, string message)
            : base(message)
        {
            ConnectionType = connectionType;
        }

        #endregion

        #region Private Helper Methods

        private static string Format(uint errorCode, string message, string moreInfo)
        {
            string format;
            // moreInfo counts as missing when it is null or empty, and the shorter GenericError
            // format is then used.
            if (!string.IsNullOrEmpty(moreInfo))
            {
                format = ErrorMessages.GenericErrorWithInfo;
            }
            else
            {
                format = ErrorMessages.GenericError;
            }

            return string.Format(format, errorCode, message, moreInfo);
        }

        #endregion
    }
}
