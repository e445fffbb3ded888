/*
 * Wraps a TimeSpan so that XML serialization writes it as element text and reads it back, while
 * equality, hashing and formatting all go by the wrapped value. Value converts with
 * TimeSpan.ToString and TimeSpan.TryParse.
 */
using System;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Formatters;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
	// The older DashBoard SerializableTimeSpan is in the same serialized graphs (a SIM repository
	// holds both), so this one takes its own XML type name.
	[XmlType("SerializableTimeSpanText")]
	public class SerializableTimeSpan : IFormattable
	{
		[XmlIgnore]
		public TimeSpan TimeSpan { get; set; }

		[XmlText]
		public string Value
		{
			get { return TimeSpan.ToString(); }
			set
			{
				TimeSpan timeSpan;
				// Text that fails to parse is ignored, so the previous TimeSpan stays (zero on a
				// new instance).
				if (TimeSpan.TryParse(value, out timeSpan))
					TimeSpan = timeSpan;
			}
		}

		public static bool operator ==(SerializableTimeSpan first, SerializableTimeSpan second)
		{
			// The static object.Equals covers nulls, so two null operands compare equal and one
			// null operand compares unequal.
			return Equals(first, second);
		}

		public static bool operator !=(SerializableTimeSpan first, SerializableTimeSpan second)
		{
			return !Equals(first, second);
		}

		public override string ToString()
		{
			return TimeSpan.ToString();
		}

		public string ToString(string format, IFormatProvider formatProvider)
		{
			// Only "l" gives long text in minute units; any other format, null included, falls
			// back to the default TimeSpan text.
			if (format == "l")
				return TimeSpanFormatter.ToLongString(TimeSpan, TimeUnit.Minutes);
			else
				return ToString();
		}

		public override int GetHashCode()
		{
			return TimeSpan.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var other = obj as SerializableTimeSpan;
			return other != null && TimeSpan == other.TimeSpan;
		}
	}
}
