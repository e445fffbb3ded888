/*
 * SIM exception for a failed command that records the command and its reply and builds a message
 * from them unless one is given; every instance gets priority 1.
 */
using System;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Core.Properties;
using DORLATO.Dashboard.Core.Exceptions;

namespace DORLATO.DashBoard.Core.Exceptions
{
    public class SimGeneralException : SimException
    {
        public string Command { get; set; }

        public string Result { get; set; }

        public SimGeneralException(string message)
            : this(null, null, message, null)
        {
        }

        public SimGeneralException(string command, string result)
            : this(command, result, null, null)
        {
        }

        /// <summary>
        /// A non-null specificMessage takes precedence over the formatted text, even when it is
        /// empty.
        /// </summary>
        public SimGeneralException(string command, string result, string specificMessage, Exception innerException)
            : base(specificMessage ?? FormatMessage(command, result), innerException)
        {
            Command = command;
            Result = result;
            Priority = 1;
        }

        /// <summary>
        /// Chooses a resource format by which parts are present: without a command only the result
        /// is used, a command without a reply uses the no-reply text, and both together use the
        /// with-reply text.
        /// </summary>
        private static string FormatMessage(string command, string result)
        {
            if (string.IsNullOrEmpty(command))
                return string.Format(Resources.SimUnknownCommandError, result);
            else if (string.IsNullOrEmpty(result))
                return string.Format(Resources.SimCommandErrorNoReply, command);
            else
                return string.Format(Resources.SimCommandErrorWithReply, command, result);
        }
    }
}
