/*
 * A report session that creates its part list, statistics containers, phonebook and switch info on
 * construction, so none starts null, and records the OS platform and version at that moment.
 * Validate derives SessionId from UserId and Start, then lets the base stamp End and Duration.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using DORLATO.DashBoard.Core.BusinessEntities.Report;
using System;

namespace DORLATO.DashBoard.Core.BusinessEntities.Report
{
    public class ReportSession : ReportElement
    {
        public ReportSession() : base()
        {
            Parts = new List<ReportPart>();
            Switch = new ReportSwitchInfo();
            WifiStats = new ReportNetworkStats();
            DataStats = new ReportNetworkStats();
            SmsStats = new ReportSmsStats();
            Phonebook = new ReportPhonebook();
            Info = new ReportEnvironnementInfo()
            {
                OSFamily = Environment.OSVersion.Platform,
                OSVersion = Environment.OSVersion.Version.ToString()
            };
        }

        [XmlAttribute]
        public string UserId { get; set; }
        [XmlAttribute]
        public string SessionId { get; set; }
        [XmlAttribute]
        public string MsisdnId { get; set; }

        public ReportEnvironnementInfo Info { get; set; }
        public ReportSwitchInfo Switch { get; set; }
        public ReportNetworkStats WifiStats { get; set; }
        public ReportNetworkStats DataStats { get; set; }
        public ReportSmsStats SmsStats { get; set; }
        public ReportPhonebook Phonebook { get; set; }

        public List<ReportPart> Parts { get; set; }

        public override void Validate()
        {
            // The hash input is UserId followed by Start's culture-dependent string form; a null
            // UserId adds nothing, and GetMD5Hash encodes the text as ASCII, so non-ASCII
            // characters are hashed as '?'.
            SessionId = Utils.GetMD5Hash(UserId + Start);
            base.Validate();
        }
    }
}
