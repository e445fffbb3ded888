/*
 * Installation step serialized as an Inform element whose only own data is the IsPopup attribute.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    [Serializable]
    [XmlType("Inform")]
    public class InstallationInform : InstallationAction
    {
        [XmlAttribute]
        public bool IsPopup { get; set; }
    }
}
