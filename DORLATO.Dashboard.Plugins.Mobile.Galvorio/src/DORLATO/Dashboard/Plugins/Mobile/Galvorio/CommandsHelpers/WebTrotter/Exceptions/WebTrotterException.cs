using System;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Exceptions
{
    /// <summary>
    /// A request to the router's web API failed; Error holds the router's answer when it gave one.
    /// </summary>
    [Serializable]
    public class WebTrotterException : Exception
    {
        public WebTrotterException()
        {
        }

        public WebTrotterException(string message)
            : base(message)
        {
        }

        public WebTrotterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public WebTrotterException(string message, Exception innerException, Error error)
            : base(message, innerException)
        {
            this.Error = error;
        }

        public Error Error { get; private set; }
    }
}
