/*
 * Event logs for SIM registration and mobile connection states, each item serialized as Info. Both
 * collections are created here, so their stopwatches start when this object is built.
 */
using System.Xml.Serialization;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
	public class ReportEvents
	{
		[XmlArrayItem(ElementName = "Info")]
		public ReportEventsCollection<RegistrationState, string> SimRegistration { get; set; }

		[XmlArrayItem(ElementName = "Info")]
		public ReportEventsCollection<ConnectionState, object> MobileConnection { get; set; }

		public ReportEvents()
		{
			SimRegistration = new ReportEventsCollection<RegistrationState, string>();
			MobileConnection = new ReportEventsCollection<ConnectionState, object>();
		}
	}
}
