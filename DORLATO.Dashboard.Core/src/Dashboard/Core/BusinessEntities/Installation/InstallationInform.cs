/*
 * Action serialized as an "Inform" element whose only added datum is an IsPopup attribute, false
 * when absent.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [Serializable, XmlType("Inform")]
    public class InstallationInform : InstallationAction
    {
        [XmlAttribute]
        public bool IsPopup { set; get; }
    }
}
