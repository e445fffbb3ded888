/*
 * Carries a progress message with its current value and maximum.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
	public class ProgressData
	{
		public String Message { get; set; }
		public Int32 Value { get; set; }
		public Int32 Maximum { get; set; }
	}
}
