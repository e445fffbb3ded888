/*
 * Groups two state-change histories for a report, one over registration states and one over
 * connection states, both with object as the second type argument.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
	/// <summary>
	/// Each list records transitions between states, serialized as "Info" items.
	/// </summary>
	public class ReportDurations
	{
		[XmlArrayItem(ElementName = "Info")]
		public List<ReportStateChanges<RegistrationState, object>> SimRegistration { get; set; }

		[XmlArrayItem(ElementName = "Info")]
		public List<ReportStateChanges<ConnectionState, object>> MobileConnection { get; set; }

		public ReportDurations()
		{
			// Both lists start empty, so callers can add entries without a null check.
			SimRegistration = new List<ReportStateChanges<RegistrationState, object>>();
			MobileConnection = new List<ReportStateChanges<ConnectionState, object>>();
		}
	}
}
