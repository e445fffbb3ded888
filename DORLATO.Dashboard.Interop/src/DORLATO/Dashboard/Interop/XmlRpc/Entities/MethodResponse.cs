using System.Collections.Generic;
using System.Xml.Serialization;
using DORLATO.Dashboard.Interop.XmlRpc.Entities;

namespace DORLATO.Dashboard.Interop.XmlRpc.Entities
{
    /// <summary>
    /// XMLRPC method response.
    /// </summary>
    [XmlRoot("methodResponse")]
    public class MethodResponse
    {
        /// <summary>
        /// Parametres de la méthode.
        /// </summary>
        [XmlArray("params"), XmlArrayItem("param")]
        public List<Param> Params { get; set; }

        /// <summary>
        /// Réponse type erreur.
        /// </summary>
        /// <returns>Réponse type erreur</returns>
        [XmlElement("fault")]
        public Fault Fault { get; set; }

        /// <summary>
        /// Constructeur
        /// </summary>
        public MethodResponse()
        {
            // A fault response carries no params, so this list stays empty instead of null. Fault
            // is null on success.
            Params = new List<Param>();
        }

    }
}
