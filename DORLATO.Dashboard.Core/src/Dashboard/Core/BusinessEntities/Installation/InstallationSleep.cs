/*
 * Installation step with the XML type name Sleep whose only data of its own is a Timeout value.
 */
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("Sleep")]
    public class InstallationSleep : InstallationAction
    {
        public SerializableTimeSpan Timeout { get; set; }

        public InstallationSleep()
            : base()
        {
        }
    }
}
