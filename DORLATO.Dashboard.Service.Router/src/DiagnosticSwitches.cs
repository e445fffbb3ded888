/*
 * Declares the named trace switch "Router", which RouterActions passes to its TraceWriter calls.
 */
using System.Diagnostics;
using DORLATO.Dashboard.Service.Router.Properties;
namespace DORLATO.Dashboard.Service.Router
{
	internal static class DiagnosticSwitches
	{
		internal static readonly BooleanSwitch Router = new BooleanSwitch("Router", Properties.Resources.DiagSwitch_Router_Description);
	}
}
