/*
 * Installation step that carries one AT command, serialized as an AT element with a Command
 * attribute.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    [Serializable]
    [XmlType("AT")]
    public class InstallationATCmd : InstallationAction
    {
        [XmlAttribute]
        public string Command { get; set; }
    }
}
