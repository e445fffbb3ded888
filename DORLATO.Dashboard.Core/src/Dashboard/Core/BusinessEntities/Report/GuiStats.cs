/*
 * GuiStats aggregates main view, window and popup statistics, and its Validate cascades to each
 * part. MainViewStats logs view-mode switches in a ReportStatesCollection. Its Validate first
 * closes the last entry's duration, then adds every entry's seconds into the full or light totals.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    public class GuiStats
    {
        public GuiStats()
        {
            MainView = new MainViewStats();
            Windows = new WindowsStats();
            Popup = new PopupStats();
        }

        public MainViewStats MainView { get; set; }
        public WindowsStats Windows { get; set; }
        public PopupStats Popup { get; set; }

        public void Validate()
        {
            MainView.Validate();
            Windows.Validate();
            Popup.Validate();
        }
    }

    public class MainViewStats
    {
        public MainViewStats()
        {
            SwitchEvents = new ReportStatesCollection<ViewMode, object>();
        }

        [XmlArrayItem(ElementName = "Info")]
        public ReportStatesCollection<ViewMode, object> SwitchEvents { get; set; }

        [XmlAttribute]
        public long FullViewDuration { get; set; }
        [XmlAttribute]
        public long LightViewDuration { get; set; }

        /// <summary>
        /// The totals are added to, not reset, so calling this twice counts every entry twice. For
        /// example, entries of 90s Full and 30s Light give 90 and 30 after one call and 180 and 60
        /// after two.
        /// </summary>
        public void Validate()
        {
            SwitchEvents.Validate();
            foreach (var stateDuration in SwitchEvents)
            {
                // Modes other than Full and Light add to neither total.
                switch (stateDuration.Second)
                {
                    case ViewMode.Full:
                        // The cast truncates each entry separately: 2.9s adds 2.
                        FullViewDuration += (long) stateDuration.DurationValue.TotalSeconds;
                        break;
                    case ViewMode.Light:
                        LightViewDuration += (long) stateDuration.DurationValue.TotalSeconds;
                        break;
                }
            }
        }
    }
}
