/*
 * Installs process-wide handlers in the constructor so every unhandled exception is written
 * through TraceWriter, and errors on the UI dispatcher also show a message box.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace DORLATO.DashBoard.Optimizer
{
	public partial class App : Application
	{
		public App()
		{
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
			Dispatcher.UnhandledException += Dispatcher_UnhandledException;
		}

		private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			// Failures while reporting are swallowed, so the handler itself cannot throw again.
			try
			{
				MessageBox.Show(e.Exception.Message);
				TraceWriter.WriteLine(e.Exception.ToString());
			}
			catch
			{ }

			// Marking the exception handled keeps the application running after a UI-thread error.
			e.Handled = true;
		}

		/// <summary>
		/// This event cannot mark the exception handled, so it only logs the exception text.
		/// </summary>
		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				var message = Convert.ToString(e.ExceptionObject);
				TraceWriter.WriteLine(message);
			}
			catch
			{ }
		}
	}
}
