/*
 * SIM command errors that keep the command and its reply, all with Priority 1. Every constructor
 * chains to the four-argument one, so a specific message wins over the formatted one.
 */
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Core.Exceptions
{
    public class SimGeneralException : SimException
    {
        #region Constructors

        public SimGeneralException(string message)
            : this(null, null, message, null)
        {
        }

        public SimGeneralException(string command, string result)
            : this(command, result, null, null)
        {
        }

        public SimGeneralException(string command, string result, string specificMessage, System.Exception innerException)
            : base(specificMessage ?? FormatMessage(command, result), innerException)
        {
            Command = command;
            Result = result;
            Priority = 1;
        }

        #endregion

        #region Properties

        public string Command
        {
            get;
            set;
        }

        public string Result
        {
            get;
            set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Picks the resource text by case. With no command, the unknown-command text gets the
        /// result. With a command but an empty or null result, the no-reply text gets the command.
        /// Otherwise both are formatted into the with-reply text.
        /// </summary>
        private static string FormatMessage(string command, string result)
        {
            if (string.IsNullOrEmpty(command))
            {
                return string.Format(ErrorMessages.SimUnknownCommandError, result);
            }
            else if (string.IsNullOrEmpty(result))
            {
                return string.Format(ErrorMessages.SimCommandErrorNoReply, command);
            }
            else
            {
                return string.Format(ErrorMessages.SimCommandErrorWithReply, command, result);
            }   
        }

        #endregion
    }
}
