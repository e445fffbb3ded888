using System.Xml.Serialization;


namespace DORLATO.Dashboard.Interop.XmlRpc.Entities
{
    #region Value

    /// <summary>
    /// One XML-RPC value. Only the member for the actual type is set, and XmlSerializer omits null
    /// members, so a single typed element is written. Reading accepts both int and i4, while
    /// writing uses int. Booleans travel as 1 or 0, and dates and base64 as raw text converted by
    /// XmlRpcConverter.
    /// </summary>
    public class Value
    {
        /// <summary>
        /// Valeur de type Struct
        /// </summary>
        /// <returns>Valeur de type Struct</returns>
        [XmlArray("struct"), XmlArrayItem("member")]
        public MemberCollection NamedMembers { get; set; }

        /// <summary>
        /// Valeur de type String
        /// </summary>
        /// <returns>Valeur de type String</returns>
        [XmlElement("string")]
        public string StringValue { get; set; }

        /// <summary>
        /// Valeur de type integer
        /// </summary>
        /// <returns>Valeur de type integer</returns>
        [XmlElement("int")]
        public NullableElement<int> IntValue { get; set; }

        /// <summary>
        /// Valeur de type integer
        /// </summary>
        /// <returns>Valeur de type integer</returns>
        [XmlElement("i4")]
        public NullableElement<int> I4Value { get; set; }

        /// <summary>
        /// Valeur de type double
        /// </summary>
        /// <returns>Valeur de type double</returns>
        [XmlElement("double")]
        public NullableElement<double> DoubleValue { get; set; }

        /// <summary>
        /// Valeur de type date
        /// </summary>
        /// <returns>Valeur de type date</returns>
        [XmlElement("dateTime.iso8601")]
        public string DateValue { get; set; }

        /// <summary>
        /// Valeur de type base 64
        /// </summary>
        /// <returns>Valeur de type base 64</returns>
        [XmlElement("base64")]
        public string ByteArrayValue { get; set; }

        /// <summary>
        /// Valeur de type bool
        /// </summary>
        /// <returns>Valeur de type bool</returns>
        [XmlElement("boolean")]
        public NullableElement<int> BoolValue { get; set; }
    }

    #endregion
}
