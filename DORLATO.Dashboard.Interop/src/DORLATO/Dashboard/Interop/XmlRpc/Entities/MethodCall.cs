using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Interop.XmlRpc.Entities;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Interop.XmlRpc.Entities
{
    /// <summary>
    /// XMLRPC method call.
    /// </summary>
    [Serializable]
    [XmlRoot("methodCall")]
    public class MethodCall
    {
        /// <summary>
        /// Nom de la méthode.
        /// </summary>
        [XmlElement("methodName")]
        public string MethodName { get; set; }

        /// <summary>
        /// Parametres de la méthode.
        /// </summary>
        [XmlArray("params"), XmlArrayItem("param")]
        public List<Param> Params { get; set; }

        /// <summary>
        /// Constructeur
        /// </summary>
        public MethodCall()
        {
            // Starts empty, so a call with no arguments still writes a params element and Params
            // is never null.
            Params = new List<Param>();
        }
    }
}
