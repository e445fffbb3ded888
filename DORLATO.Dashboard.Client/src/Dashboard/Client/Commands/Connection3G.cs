/*
 * Holds the routed commands for 3G device installation, connection, PIN handling and statistics
 * reset as static ICommand properties. The static constructor creates each one once, so every
 * binding and handler in the application refers to the same instance, and the private setters keep
 * them from being replaced.
 */
using System.Windows.Input;

namespace DORLATO.DashBoard.Client.Commands
{
	public static class Connection3G
	{
		static Connection3G()
		{
			SelectDevice = new RoutedCommand();
			InstallDevice = new RoutedCommand();
			FullInstallDevice = new RoutedCommand();
			Connect3G = new RoutedCommand();
			Disconnect3G = new RoutedCommand();
			AskPin = new RoutedCommand();
			EnterPin = new RoutedCommand();
			// ChangePin, ActivatePin and ReinitStats are ExRoutedCommand instances rather than
			// plain RoutedCommand, but callers still see them only as ICommand.
			ChangePin = new ExRoutedCommand();
			ActivatePin = new ExRoutedCommand();
			ReinitStats = new ExRoutedCommand();
		}

		#region Install Commands
		public static ICommand InstallDevice { get; private set; }
		public static ICommand FullInstallDevice { get; private set; }
		#endregion

		#region Connection 3g Commands
		public static ICommand Connect3G { get; private set; }
		public static ICommand Disconnect3G { get; private set; }
		public static ICommand SelectDevice { get; private set; }
		public static ICommand AskPin { get; private set; }
		public static ICommand EnterPin { get; private set; }
		public static ICommand ChangePin { get; private set; }
		public static ICommand ActivatePin { get; private set; }
		public static ICommand ReinitStats { get; private set; }

		#endregion	 
	}
}
