/*
 * Base for timed report entries: construction stamps Start with local time, and Validate stamps
 * End and stores the elapsed seconds in Duration; End is not serialized.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Report
{
    public abstract class ReportElement
    {
        public ReportElement()
        {
            Start = DateTime.Now;
        }

        [XmlAttribute]
        public DateTime Start { get; set; }
        [XmlIgnore]
        public DateTime End { get; set; }
        [XmlAttribute]
        public long Duration { get; set; }


        public virtual void Validate()
        {
            End = DateTime.Now;
            // The cast truncates, so 2.9 elapsed seconds is stored as 2.
            Duration = (long)(End - Start).TotalSeconds;

        }
    }
}
