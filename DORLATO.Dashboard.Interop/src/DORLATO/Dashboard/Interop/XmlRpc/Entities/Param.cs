using System.Xml.Serialization;

namespace DORLATO.Dashboard.Interop.XmlRpc.Entities
{
    #region Parameter

    public class Param
    {
        /// <summary>
        /// Valeur du parametre
        /// </summary>
        /// <returns>Valeur du parametre</returns>
        [XmlElement("value")]
        public Value Value { get; set; }

        /// <summary>
        /// Constructeur
        /// </summary>
        public Param()
        {
            // Value starts non-null, and callers or the serializer replace it.
            this.Value = new Value();
        }
    }
    #endregion
}
