/*
 * Reporting settings: an interval plus minimum and maximum session counts, all written as XML
 * attributes.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
	public class ReportConfiguration : BaseConfiguration
	{
		[XmlAttribute]
		public int Interval { get; set; }

		[XmlAttribute]
		public int MinSessions { get; set; }

		[XmlAttribute]
		public int MaxSessions { get; set; }
	}
}
