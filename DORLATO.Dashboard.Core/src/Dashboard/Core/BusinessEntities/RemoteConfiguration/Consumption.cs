/*
 * Abstract XML-serializable credit counter whose Volume and Time subclasses are written under
 * their own type names. Setting Consumed, Remains or Total runs the callback passed to
 * SetProperty, which recomputes the other value so that Consumed plus Remains equals Total
 * whenever Total is nonzero.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
	[XmlInclude(typeof(VolumeConsumption)), XmlInclude(typeof(TimeConsumption))]
	public abstract class Consumption : NotifyObject
	{
		[XmlIgnore]
		public abstract UnitType UnitType { get; }

		[XmlAttribute]
		public double Remains
		{
			get { return _remains; }
			set { SetProperty("Remains", ref _remains, value, OnRemainsChanged); }
		}

		[XmlAttribute]
		public double Consumed
		{
			get { return _consumed; }
			set { SetProperty("Consumed", ref _consumed, value, OnConsumedChanged); }
		}

		[XmlAttribute]
		public double Total
		{
			get { return _total; }
			set { SetProperty("Total", ref _total, value, OnTotalChanged); }
		}

		[XmlAttribute]
		public double RotateAngle
		{
			get { return _rotateAngle; }
			set { SetProperty("RotateAngle", ref _rotateAngle, value); }
		}

		[XmlAttribute]
		public string Title { get; set; }

		[XmlAttribute]
		public string Label { get; set; }

		[XmlAttribute]
		public string Footer { get; set; }

		[XmlAttribute]
		public DateTime CreditValidity { get; set; }

		public StepInfo[] Steps { get; set; }

		private double _consumed;
		private double _remains;
		private double _total;
		private double _rotateAngle;

		private void OnConsumedChanged(double value)
		{
			// While Total is zero nothing is derived, so Consumed and Remains can be set
			// independently.
			if (Total != 0.0)
			{
				Remains = Total - Consumed;
			}
		}

		private void OnRemainsChanged(double value)
		{
			if (Total != 0.0)
			{
				Consumed = Total - Remains;
			}
		}

		/// <summary>
		/// A nonzero Consumed drives Remains; otherwise Remains drives Consumed. For example, with
		/// Consumed 0 and Remains 40, setting Total to 100 gives Consumed 60.
		/// </summary>
		private void OnTotalChanged(double value)
		{
			if (Consumed != 0.0)
			{
				OnConsumedChanged(Consumed);
			}
			else if (Remains != Total)
			{
				OnRemainsChanged(Remains);
			}
		}
	}
}
