using System;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Exceptions
{
    /// <summary>
    /// The router refused the session (error 125002): the session is to be renewed.
    /// </summary>
    [Serializable]
    public class InvalidSessionException : WebTrotterException
    {
        public InvalidSessionException(string message, Exception innerException, Error error)
            : base(message, innerException, error)
        {
        }
    }
}
