using System;
using System.Runtime.Serialization;
using DORLATO.Dashboard.Interop.XmlRpc.Entities;
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Interop.XmlRpc
{


    /// <summary>
    /// Exception type for Xml Rpc errors.
    /// </summary>
    [Serializable]
    public class XmlRpcException : Exception
    {
        /// <summary>
        /// Constructeur l'XmlRpcException class.
        /// </summary>
        public XmlRpcException() : base() { }

        /// <summary>
        /// Constructeur de l'XmlRpcException class.
        /// </summary>
        /// <param name="message"></param>
        public XmlRpcException(string message) : base(message) { }

        /// <summary>
        /// Constructeur de l'XmlRpcException class.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public XmlRpcException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Constructeur de l'XmlRpcException class.
        /// </summary>
        /// <param name="fault"></param>
        public XmlRpcException(Fault fault) : base(FormatMessage(fault)) { }

        /// <summary>
        /// Constructeur de l'XmlRpcException class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected XmlRpcException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Expects the fault struct to hold faultCode in an int element and faultString as a
        /// string. GenericError receives the code as {0} and the text as {1}.
        /// </summary>
        private static string FormatMessage(Fault fault)
        {
            String returnedValue = String.Format(ErrorMessages.GenericError,
                                                    fault.Value.NamedMembers["faultCode"].Value.IntValue.Element,
                                                    fault.Value.NamedMembers["faultString"].Value.StringValue);

            return returnedValue;
        }
    }
}
