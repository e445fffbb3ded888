/*
 * Holds a single shared routed command, RunService, which the static constructor creates once.
 */
using System.Windows.Input;

namespace DORLATO.DashBoard.Client.Commands
{
	public static class ProcessCommand
	{
		public static ICommand RunService { get; private set; }

		static ProcessCommand()
		{
			RunService = new RoutedCommand();
		}
	}
}
