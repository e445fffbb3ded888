using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    /// <summary>
    /// The popups shown during the session, in order, each named by its identifier; an entry
    /// lasts until the next popup is recorded or the report is validated.
    /// </summary>
    public class PopupStats
    {
        public PopupStats()
        {
            ShowEvents = new ReportStatesCollection<string, object>();
        }

        [XmlArrayItem(ElementName = "Info")]
        public ReportStatesCollection<string, object> ShowEvents { get; set; }

        /// <summary>
        /// Closes the duration of the last popup shown.
        /// </summary>
        public void Validate()
        {
            ShowEvents.Validate();
        }
    }
}
