/*
 * Describes a free-usage window from a start day and hour to an end day and hour. The hours are
 * serialized as string attributes through XmlConvert, which uses the xs:duration form; for
 * example, 8 hours 30 minutes becomes PT8H30M.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
	public class FreeConsumption
	{
		[XmlAttribute]
		public DayOfWeek StartDay { get; set; }

		[XmlAttribute]
		public DayOfWeek EndDay { get; set; }

		[XmlIgnore]
		public TimeSpan StartHour { get; set; }

		[XmlIgnore]
		public TimeSpan EndHour { get; set; }

		[XmlAttribute("StartHour")]
		public string StartHourStr
		{
			get { return XmlConvert.ToString(StartHour); }
			set { StartHour = XmlConvert.ToTimeSpan(value); }
		}

		[XmlAttribute("EndHour")]
		public string EndHourStr
		{
			get { return XmlConvert.ToString(EndHour); }
			set { EndHour = XmlConvert.ToTimeSpan(value); }
		}
	}
}
