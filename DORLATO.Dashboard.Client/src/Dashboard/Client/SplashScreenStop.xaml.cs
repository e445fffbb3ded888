/*
 * Shows the progress of a stop sequence as a percentage and a step message. The constructor
 * subscribes to the library's single-instance events and its StopProgress event. Each progress
 * event is handed to the UI thread and copied into two dependency properties that the window's
 * markup can bind to. On load the window closes itself when there is no library or its services
 * are inactive. On close it detaches the single-instance handlers.
 */
using System;
using System.ComponentModel;
using System.Windows;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Windows;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client
{
	public partial class SplashScreenStop : BaseWindow
	{
		#region Constructors and Destructors

		public SplashScreenStop()
		{
			InitializeComponent();

			// Services is null when the factory has no library, and then no handlers are attached
			// at all.
			if (Services != null)
			{
				// Both single-instance events get the same handler, which clears Cancel so the
				// request is allowed.
				Services.SingleInstanceService.AskClose += SingleInstanceService_AskClose;
				Services.SingleInstanceService.AskShow += SingleInstanceService_AskClose;
				Services.StopProgress += Services_StopProgress;
			}
		}

		#endregion

		#region Methods

		private void SingleInstanceService_AskClose(object sender, CancelEventArgs e)
		{
			// Allow the main window to close
			e.Cancel = false;
		}

		private void SingleInstanceService_AskShow(object sender, CancelEventArgs e)
		{
			// Allow the main window to show
			e.Cancel = false;
		}
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// With no library, or inactive services, no progress will be reported, so the window
			// closes as soon as it loads.
			if (Services == null || !Services.IsActive)
			{
				Close();
			}
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			if (Services == null)
			{
				return;
			}

			// Detaches exactly the handlers the constructor attached to these two events.
			Services.SingleInstanceService.AskClose -= SingleInstanceService_AskClose;
			Services.SingleInstanceService.AskShow -= SingleInstanceService_AskClose;
		}

		void Services_StopProgress(object sender, ActionsProgressEventArgs e)
		{
			// Dependency properties may only be set on the window's own thread, so the update is
			// marshalled through the task manager.
			TaskManager.InvokeInUI(() => UpdateProgressInfo(e));
		}

		private void UpdateProgressInfo(ActionsProgressEventArgs e)
		{
			Progress = e.ProgressPercentage;
			StepMessage = e.Message;
		}
		#endregion

		#region Constants and Fields

		/// <summary>
		/// Progress starts at 0 and StepMessage at null until the first progress event arrives.
		/// </summary>
		public static readonly DependencyProperty ProgressProperty =
			DependencyProperty.Register("Progress", typeof(int), typeof(SplashScreenStop), new UIPropertyMetadata(0));

		public static readonly DependencyProperty StepMessageProperty =
			DependencyProperty.Register("StepMessage", typeof(string), typeof(SplashScreenStop), new UIPropertyMetadata(null));

		#endregion

		#region Properties

		/// <summary>
		/// Re-reads the factory on every access and yields null whenever no library is loaded.
		/// </summary>
		private static IServices Services
		{
			get { return Factory.Instance.Library == null ? null : Factory.Instance.Library.Services; }
		}

		public int Progress
		{
			get
			{
				return (int)GetValue(ProgressProperty);
			}
			set
			{
				SetValue(ProgressProperty, value);
			}
		}

		public string StepMessage
		{
			get
			{
				return (string)GetValue(StepMessageProperty);
			}
			set
			{
				SetValue(StepMessageProperty, value);
			}
		}
		#endregion
	}
}
