using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Core.Exceptions
{
    /// <summary>
    /// Generic class for the exceptions that arise in RAC and RAS connection.
    /// Contains the specific error code, as the Rasapi32.dll defines. See the URL below for the existing error codes.
    /// http://msdn.microsoft.com/en-us/library/aa377968(VS.85).aspx
    /// </summary>
    public class RasException : MobileConnectionException
    {
        #region Fields
        /// <summary>
        /// More detailed message regarding the exception.
        /// </summary>
        private string _message;
        #endregion

        #region Properties
        /// <summary>
        /// Gets message regarding the exception.
        /// </summary>
        public override string Message
        {
            // _message stays null until UpdateMessage is called, so the base message is shown
            // until then. Passing null to UpdateMessage brings the base message back.
            get { return _message ?? base.Message; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RasException"/> class.
        /// </summary>
        /// <param name="errorCode">Generic error code.</param>
        /// <param name="rasMessage">TAPI generated message.</param>
        public RasException(uint errorCode, string rasMessage) :
            base(MobileConnectionType.Ras, errorCode, rasMessage, GetRichMessage(errorCode))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RasException"/> class.
        /// </summary>
        /// <param name="message">Message associated with the exception.</param>
        public RasException(string message) :
            base(MobileConnectionType.Ras, message)
        {
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Method used to check if the exception is bad APN on RAS.
        /// </summary>
        /// <returns><value>True</value> if bad APN exception, otherwise <value>False</value>.</returns>
        public bool IsBadApn()
        {
            // Only these four error codes count as a bad access point name. Every other code,
            // including codes with no rich message, returns false.
            switch (ErrorCode)
            {
                case 619:
                case 628:
                case 720:
                case 734:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Updates RAS exception if necessary.
        /// </summary>
        /// <param name="message">Updated message</param>
        public void UpdateMessage(string message)
        {
            // This replaces what Message returns without changing ErrorCode, so IsBadApn gives the
            // same answer as before.
            _message = message;
        }

        /// <summary>
        /// Returns a "rich message" that is more specific that the generic RAS messages that are normally presented.
        /// </summary>
        /// <param name="errorCode">Connection error code.</param>
        /// <returns>A "rich message" with more helpful detail about the error.</returns>
        private static string GetRichMessage(uint errorCode)
        {
            // Codes not listed here give an empty string rather than null, and that value is
            // handed to the base constructor unchanged.
            switch (errorCode)
            {
                case 619:
                case 628:
                case 734:
                    return ErrorMessages.RasErrorBadAPN;
                case 720:
                    return ErrorMessages.RasErrorNotEnoughCredit;
                default:
                    return string.Empty;
            }
        }
        #endregion Methods
    }
}
