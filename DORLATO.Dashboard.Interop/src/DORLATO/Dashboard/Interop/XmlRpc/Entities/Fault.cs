using System.Xml.Serialization;
using DORLATO.Dashboard.Interop.XmlRpc.Entities;

namespace DORLATO.Dashboard.Interop.XmlRpc.Entities
{
    /// <summary>
    /// Fault body. FormatMessage expects its value to be a struct with faultCode and faultString
    /// members.
    /// </summary>
    public class Fault
    {
        /// <summary>
        /// Obtient ou définit le membre d'erreur.
        /// </summary>
        /// <returns>Le membre d'erreur</returns>
        [XmlElement("value")]
        public Value Value { get; set; }
    }
}
