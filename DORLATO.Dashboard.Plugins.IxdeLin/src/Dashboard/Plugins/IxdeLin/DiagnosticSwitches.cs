/*
 * Defines the trace switch that gates every Wispr debug and informational message.
 */
using System.Diagnostics;

namespace DORLATO.Dashboard.Plugins.IxdeLin
{
	public static class DiagnosticSwitches
	{
		public static readonly BooleanSwitch Wispr = new BooleanSwitch("Wispr", string.Empty);
	}
}
