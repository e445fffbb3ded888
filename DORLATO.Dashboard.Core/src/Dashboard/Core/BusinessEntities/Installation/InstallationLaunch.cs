/*
 * Installation step with the XML type name Launch. It names an application and its arguments as
 * XML attributes and holds a list of result conditions.
 */
using System.Collections.ObjectModel;
using Factory = DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("Launch")]
    public class InstallationLaunch : InstallationAction
    {
        private string _app;
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string App
        {
            get { return _app; }
            set { SetProperty("App", ref _app, value); }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Args { get; set; }
        public Collection<InstallationCondition> Result { get; set; }

        public InstallationLaunch()
        {
            // Result starts as an empty collection from the shared factory, so callers can add
            // conditions without a null check.
            Result = Factory.Instance.Lists.CreateCollection<InstallationCondition>();
        }
    }
}
