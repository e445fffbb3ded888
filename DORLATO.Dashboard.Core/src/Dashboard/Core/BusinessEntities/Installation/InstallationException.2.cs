namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Business entity class (serializable) to represent XML installation exception action for TDM/Vidi.
    /// </summary>
    [Serializable]
    [XmlType("Throw")]
    public class InstallationException : InstallationAction
    {
        /// <summary>
        /// Defines an exception object.
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// Initializes a new instance of the "InstallationException" class.
        /// </summary>
        public InstallationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the "InstallationException" class.
        /// </summary>
        /// <param name="exception">Assigned exception object.</param>
        public InstallationException(Exception exception)
        {
            // Message is copied from the wrapped exception at construction; a null exception
            // throws NullReferenceException here.
            Message = exception.Message;
            // The original exception is kept so callers can reach its type and stack, not only the
            // text.
            Exception = exception;
        }
    }
}
