/*
 * Records a change from state First to state Second, each with an optional payload written as text
 * through Convert.ToString. It also holds the start time, set to the construction time by default,
 * and a duration stored as whole milliseconds. The FirstData and SecondData setters ignore their
 * input, so the payloads are output only.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
	public class ReportStateChanges<T1, T2> : Pair<T1, T1>
	{
		[XmlIgnore]
		public T2 FirstDataValue { get; set; }

		[XmlIgnore]
		public T2 SecondDataValue { get; set; }


		[XmlAttribute]
		public string FirstData
		{
			get { return FirstDataValue == null ? null : Convert.ToString(FirstDataValue); }
			set { }
		}

		[XmlAttribute]
		public string SecondData
		{
			get { return SecondDataValue == null ? null : Convert.ToString(SecondDataValue); }
			set { }
		}


		[XmlAttribute]
		public DateTime Start { get; set; }

		[XmlIgnore]
		public TimeSpan DurationValue { get; set; }

		[XmlAttribute]
		public long MilliDuration
		{
			get { return (long)DurationValue.TotalMilliseconds; }
			set { DurationValue = TimeSpan.FromMilliseconds(value); }
		}

		public ReportStateChanges()
		{
			Start = DateTime.Now;
		}
	}
}
