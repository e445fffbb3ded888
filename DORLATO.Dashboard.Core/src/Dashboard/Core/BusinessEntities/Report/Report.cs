/*
 * Report building blocks. ReportBalance counts refresh outcomes. ReportElement records its local
 * start time and starts a stopwatch when constructed. Validate stores the elapsed whole seconds in
 * Duration. ReportWindow also marks itself validated, and ReportPopup adds a pinned count.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    public class ReportBalance
    {        
        [XmlAttribute]
        public int RefreshRejected { get; set; }

        [XmlAttribute]
        public int RefreshExecuted { get; set; }

        [XmlAttribute]
        public int RefreshSucceeded { get; set; }

        [XmlAttribute]
        public int RefreshFailed { get; set; }
    }

    public abstract class ReportElement
    {
        /// <summary>
        /// Not serialized; only Start and Duration reach the XML.
        /// </summary>
        [XmlIgnore]
        public Stopwatch Stopwatch { get; set; }
        [XmlAttribute]
        public DateTime Start { get; set; }
        [XmlAttribute]
        public long Duration { get; set; }

        protected ReportElement()
        {
            Start = DateTime.Now;
            Stopwatch = Stopwatch.StartNew();
        }

        public virtual void Validate()
        {
            // Truncates to whole seconds. The stopwatch keeps running, so a later call overwrites
            // Duration with a larger value.
            Duration = (long)Stopwatch.Elapsed.TotalSeconds;
        }
    }

    public class ReportWindow : ReportElement
    {
        [XmlIgnore]
        public bool IsValidated { get; set; }
        [XmlAttribute]
        public string GroupName { get; set; }

        [XmlAttribute]
        public Guid InstanceId { get; set; }

        public override void Validate()
        {
            base.Validate();
            IsValidated = true;
        }
    }

    public class ReportPopup : ReportWindow
    {
        [XmlAttribute]
        public int PinnedCount { get; set; }
    }
}
