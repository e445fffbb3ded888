/*
 * Gathers the locally tracked sections of a usage report: events, durations, parts, GUI stats,
 * most-used error and APN lists, cell info and operators. The constructor creates every section
 * except Operators, so callers can add to the others directly, while Operators stays null until
 * assigned.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
	public class LocalReportSessionItems
	{
		public ReportEvents Events { get; set; }
		public ReportDurations Durations { get; set; }
		public List<ReportPart> Parts { get; set; }
		public GuiStats GuiStats { get; set; }
		public ReportMostUsedItems<string> Errors { get; set; }
		public ReportMostUsedItems<string> WifiAuthenticationErrors { get; set; }
		public ReportMostUsedItems<string> UnallowedApn { get; set; }

		public List<ReportMobileCellInfo> MobileCellInfo { get; set; }

		public ReportOperators Operators { get; set; }

		/// <summary>
		/// Kept in memory only; these network statistics are left out of the serialized local
		/// section.
		/// </summary>
		[XmlIgnore]
		public ReportNetworkStats WifiStats { get; set; }
		[XmlIgnore]
		public ReportNetworkStats DataStats { get; set; }

		public LocalReportSessionItems()
		{
			Events = new ReportEvents();
			Durations = new ReportDurations();
			Parts = new List<ReportPart>();
			GuiStats = new GuiStats();
			Errors = new ReportMostUsedItems<string>();
			WifiAuthenticationErrors = new ReportMostUsedItems<string>();
			UnallowedApn = new ReportMostUsedItems<string>();
			MobileCellInfo = new List<ReportMobileCellInfo>();
			WifiStats = new ReportNetworkStats();
			DataStats = new ReportNetworkStats();
		}
	}
}
