using System.Collections.Generic;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized
{
    /// <summary>
    /// List of strings used as a settings value. It is stored as XmlSerializer writes a string
    /// list: an ArrayOfString element holding one string element per item.
    /// </summary>
    [XmlRoot("ArrayOfString")]
    public class StringCollection : List<string>
    {
    }
}
