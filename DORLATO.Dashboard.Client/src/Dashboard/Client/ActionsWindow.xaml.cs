/*
 * Runs queued jobs that each yield trace strings: callers add jobs with AddJob, then DoWork
 * enumerates them in order and passes each trace through lazily. When enumeration ends, is stopped
 * or fails, JobsEnded is set and the window closes on the UI thread. Until then, closing asks the
 * user to confirm.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Client {
  /// <summary>
  /// Interaction logic for ActionsWindow.xaml
  /// </summary>
  public partial class ActionsWindow : BaseWindow {
    public static readonly System.Windows.DependencyProperty CurrentDeviceProperty =
      System.Windows.DependencyProperty.Register("CurrentDevice", typeof(CompositeDevice), typeof(ActionsWindow), new System.Windows.UIPropertyMetadata(null));

    public CompositeDevice CurrentDevice {
      get {
        return (CompositeDevice)GetValue(CurrentDeviceProperty);
      }
      set {
        SetValue(CurrentDeviceProperty, value);
      }
    }

    protected bool JobsEnded { get; set; }

    protected IList<Function<IEnumerable<string>>> Jobs { get; set; }

    public ActionsWindow() {
      InitializeComponent();
      Jobs = new List<Function<IEnumerable<string>>>();
    }

    public void AddJob(Function<IEnumerable<string>> job)
    {
      Jobs.Add(job);
    }

#pragma warning disable 168
    private IEnumerable<string> DoWork(Core.Interfaces.IServices services) {
      try {
        foreach(var job in Jobs) {
          foreach(var trace in job()) {
            // Checked before each trace, so closing the window skips all remaining traces and
            // jobs.
            if(IsClosed) {
              yield break;
            }
            yield return trace;
          }
        }
      } finally {
        // Set before Close so OnClosing lets this close through without asking.
        JobsEnded = true;
        TaskManager.InvokeInUI(Close);
      }
    }
#pragma warning restore 168

    public void SetCurrentDevice(CompositeDevice device) {
      // WPF dependency properties must be set on the window's owning thread.
      TaskManager.InvokeInUI(
        delegate {
          CurrentDevice = device;
        }
      );
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
      // Cancels only while jobs are running and the user declines.
      e.Cancel = (!JobsEnded && !Root.NotificationHandler.Ask(Properties.Resources.CloseActionsConfirm, false));
      base.OnClosing(e);
    }

    protected override void OnClosed(EventArgs e) {
      base.OnClosed(e);
      waitControl.IsClosed = true;
    }
  }
}
