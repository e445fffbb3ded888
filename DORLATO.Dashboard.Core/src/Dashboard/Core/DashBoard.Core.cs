/*
 * Declares the named BooleanSwitch instances that gate trace output, each created statically with
 * an empty description. As with any System.Diagnostics switch, the enabled state comes from the
 * application configuration under the switch name.
 */
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using System.Security.Cryptography;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core
{
	/// <summary>
	/// Defines all the debug switches used by the core library
	/// </summary>
	public class DiagnosticSwitches
	{
		/// <summary>
		/// Passed to TraceWriter by the service base classes for their start, stop, pause, resume
		/// and error messages.
		/// </summary>
		internal static BooleanSwitch BaseService = new BooleanSwitch("BaseService", "");
		public static BooleanSwitch Exceptions = new BooleanSwitch("Exceptions", "");
		internal static BooleanSwitch DebugAll = new BooleanSwitch("DebugAll", "");
		public static BooleanSwitch WinDebug = new BooleanSwitch("WinDebug", "");
		public static BooleanSwitch MobileNetworkInformation = new BooleanSwitch("MobileNetworkInformation", "");
		public static BooleanSwitch Performance = new BooleanSwitch("Performance", "");
		public static BooleanSwitch PersistentElement = new BooleanSwitch("PersistentElement", "");
		public static BooleanSwitch Serialization = new BooleanSwitch("Serialization", "");
		public static BooleanSwitch UIWarning = new BooleanSwitch("UIWarning", "");
		public static BooleanSwitch Gui = new BooleanSwitch("Gui", "");
		public static BooleanSwitch Vpn = new BooleanSwitch("Vpn", "");
	}
}
