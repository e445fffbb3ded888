/*
 * Installation step with the XML type name AT that carries one command string as an XML attribute.
 * Its setter goes through the base SetProperty.
 */
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("AT")]
    public class InstallationATCmd : InstallationAction
    {
        private string _command;
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Command
        {
            get { return _command; }
            set { SetProperty("Command", ref _command, value); }
        }
    }
}
