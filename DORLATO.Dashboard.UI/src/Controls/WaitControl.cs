/*
 * Runs a caller-supplied sequence of steps in the background, publishing each yielded step through
 * the bindable State property and holding IsBusy true while the sequence runs. Handle shows an
 * initial message and queues HandleImpl on TaskManager.
 */
using System.Collections;
using System.Windows;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.UI.Controls
{
	public partial class WaitControl : TSUserControl
	{
		internal WaitControl userControl;

		public WaitControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// When true, an exception thrown by the steps becomes the State text instead of being
		/// rethrown.
		/// </summary>
		public bool CatchExceptions { get; set; }

		public object State
		{
			get { return GetValue(StateProperty); }
			set { SetValue(StateProperty, value); }
		}

		public bool IsBusy
		{
			get { return (bool) GetValue(IsBusyProperty); }
			set { SetValue(IsBusyProperty, value); }
		}

		public bool IsClosed { get; set; }

		public static readonly DependencyProperty StateProperty =
			DependencyProperty.Register("State", typeof (object), typeof (WaitControl), new UIPropertyMetadata(null));

		public static readonly DependencyProperty IsBusyProperty =
			DependencyProperty.Register("IsBusy", typeof (bool), typeof (WaitControl), new UIPropertyMetadata(false));

		public void Handle<T>(T element, Function<T, IEnumerable> actionSteps)
		{
			State = DORLATO.Dashboard.Resources.UI.Messages.Initializing;
			TaskManager.ExecuteBackground(() => HandleImpl(element, actionSteps));
		}

		private void HandleImpl<T>(T element, Function<T, IEnumerable> actionSteps)
		{
			IsBusy = true;
			try
			{
				// The enumeration is lazy, so each step's work runs as the loop advances; a step
				// yielded after IsClosed is set is dropped.
				foreach (var step in actionSteps(element))
				{
					if (IsClosed)
					{
						break;
					}
					State = step;
				}
			}
			catch (System.Exception ex)
			{
				if (CatchExceptions) State = ex.Message;
				else throw;
			}
			finally
			{
				// Runs on completion, on close and on an exception, so IsBusy is always reset.
				IsBusy = false;
			}
		}
	}
}
