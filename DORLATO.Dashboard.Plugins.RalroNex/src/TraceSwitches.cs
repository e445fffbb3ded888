/*
 * Supplies the BooleanSwitch passed with every trace call in the client.
 */
using System.Diagnostics;

namespace DORLATO
{
	internal static class TraceSwitches
	{
		public static readonly BooleanSwitch TraceSwitch = new BooleanSwitch(CallerVerifier.GetString(-527512545), string.Empty);
	}
}
