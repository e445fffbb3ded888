/*
 * Holds four routed commands for Wi-Fi actions; the static constructor creates each one once, so
 * every reference shares the same instance, and the private setters stop reassignment.
 */
using System.Windows.Input;
using DORLATO.DashBoard.Core.Exceptions;

namespace DORLATO.DashBoard.Client.Commands
{
	public static class WifiCommands
	{
		public static RoutedCommand Switch { get; private set; }
		public static RoutedCommand Connect { get; private set; }
		public static RoutedCommand Authenticate { get; private set; }
		public static RoutedCommand LogOff { get; private set; }

		static WifiCommands()
		{
			Switch = new RoutedCommand();
			Connect = new RoutedCommand();
			Authenticate = new RoutedCommand();
			LogOff = new RoutedCommand();
		}
	}
}
