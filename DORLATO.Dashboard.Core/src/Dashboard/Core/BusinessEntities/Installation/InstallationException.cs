/*
 * Installation step with the XML type name Throw that carries an exception. The one-argument
 * constructor copies the exception's message into the inherited Message and keeps the exception
 * too.
 */
using System;


namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("Throw")]
    public class InstallationException : InstallationAction
    {
        public Exception Exception { get; set; }

        public InstallationException()
            : base()
        {
        }

        public InstallationException(Exception e)
            : base()
        {
            this.Message = e.Message;
            this.Exception = e;
        }
    }
}
