/*
 * Report session holding user, updater, session and MsisdnId ids, global and local item sets, and
 * a MaxErrorsCount limit that isn't written to XML. Clear replaces only the local set, New, and
 * keeps Update and the ids.
 */
using System.Xml.Serialization;

using DORLATO.Dashboard.Core.Helpers;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    public class ReportSession : ReportElement
    {
        [XmlAttribute()]
        public string UserId { get; set; }
        [XmlAttribute()]
        public string UpdaterId { get; set; }
        [XmlAttribute()]
        public string SessionId { get; set; }
        [XmlAttribute()]
        public string MsisdnId { get; set; }

        [XmlIgnore()]
        public int MaxErrorsCount { get; set; }

        public GlobalReportSessionItems Update { get; set; }
        public LocalReportSessionItems New { get; set; }

        public ReportSession()
        {
            Update = new GlobalReportSessionItems();
            New = new LocalReportSessionItems();
        }

        public override void Validate()
        {
            // SessionId is derived by HashHelper.GetMD5Hash from UserId joined with the string
            // form of Start.
            SessionId = HashHelper.GetMD5Hash(UserId + Start, false);

            // Each local list calls RefreshMostUsedItems with MaxErrorsCount before the base
            // validation runs.
            New.WifiAuthenticationErrors.RefreshMostUsedItems(MaxErrorsCount);
            New.Errors.RefreshMostUsedItems(MaxErrorsCount);
            New.UnallowedApn.RefreshMostUsedItems(MaxErrorsCount);

            base.Validate();
        }

        public void Clear()
        {
            New = new LocalReportSessionItems();
        }
    }
}
