/*
 * One report event with an optional payload, written as text in Data through Convert.ToString, and
 * its raise time.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
	public class ReportEvent<T1, T2>
	{
		[XmlAttribute]
		public T1 Event { get; set; }

		[XmlAttribute]
		public string Data
		{
			get { return DataValue == null ? null : Convert.ToString(DataValue); }
			// The setter discards its input, so reading a report back leaves DataValue at its
			// default.
			set { }
		}

		[XmlIgnore]
		public T2 DataValue { get; set; }

		[XmlAttribute]
		public DateTime RaiseDate { get; set; }

		[XmlIgnore]
		public TimeSpan TimestampValue { get; set; }

		[XmlAttribute]
		public long FromPrevious
		{
			// Fractions are truncated: 1500.7 ms is written as 1500.
			get { return (long)TimestampValue.TotalMilliseconds; }
			set { TimestampValue = TimeSpan.FromMilliseconds(value); }
		}

		public ReportEvent()
		{
			RaiseDate = DateTime.Now;
		}
	}
}
