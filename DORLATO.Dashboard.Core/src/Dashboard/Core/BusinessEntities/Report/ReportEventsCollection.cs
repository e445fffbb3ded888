/*
 * Stamps each appended event with the time since the previous append, or since creation for the
 * first one.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
	public class ReportEventsCollection<T1, T2> : Collection<ReportEvent<T1, T2>>
	{
		private System.Diagnostics.Stopwatch Stopwatch { get; set; }

		public ReportEventsCollection()
		{
			Stopwatch = new System.Diagnostics.Stopwatch();
			Stopwatch.Start();
		}

		protected override void InsertItem(int index, ReportEvent<T1, T2> item)
		{
			// Add inserts at index Count, so only appends are stamped and restart the stopwatch.
			if (index == this.Count)
			{
				item.TimestampValue = Stopwatch.Elapsed;
				Stopwatch.Reset();
				Stopwatch.Start();
			}
			base.InsertItem(index, item);
		}
	}
}
