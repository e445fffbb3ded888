using System;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Exceptions
{
    /// <summary>
    /// The router refused the verification token (error 125001): a new token is needed.
    /// </summary>
    [Serializable]
    public class InvalidTokenException : WebTrotterException
    {
        public InvalidTokenException()
        {
        }

        public InvalidTokenException(string message, Exception innerException, Error error)
            : base(message, innerException, error)
        {
        }
    }
}
