/*
 * Time-based consumption, serialized as the type Time; by default it counts in seconds, with
 * minutes as the minimum unit.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
	[XmlType("Time")]
	public class TimeConsumption : Consumption
	{
		[XmlIgnore]
		public override UnitType UnitType { get { return UnitType.Time; } }

		[XmlAttribute]
		public TimeUnit Unit { get; set; }

		[XmlAttribute]
		public TimeUnit MinimumUnit { get; set; }

		public TimeConsumption()
		{
			Unit = TimeUnit.Seconds;
			MinimumUnit = TimeUnit.Minutes;
		}
	}
}
