/*
 * Runs the jobs queued with AddJob step by step through its wait control when the window loads,
 * then closes itself. DoWork enumerates each job's steps in order, and the wait control drives
 * that enumeration. Closing while jobs are still running needs the user's confirmation. The
 * JobsEnded flag, set when the enumeration finishes, lets the window close without asking. Window
 * messages go to the devices service first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.UI.Windows;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Resources.Client;

namespace DORLATO.Dashboard.Client.Windows
{
    /// <summary>
    /// Logique d'interaction pour ActionsWindow.xaml
    /// </summary>
    public partial class ActionsWindow : BaseWindow
    {
        public static readonly DependencyProperty CurrentDeviceProperty = DependencyProperty.Register("CurrentDevice", typeof(CompositeDevice), typeof(ActionsWindow), new UIPropertyMetadata(null));

        public bool CatchExceptions { get { return this.waitControl.CatchExceptions; } set { this.waitControl.CatchExceptions = value; } }

        /// <summary>
        /// Set only in DoWork's finally block, whether the jobs completed, threw, or were abandoned
        /// after the window closed.
        /// </summary>
        protected bool JobsEnded { get; set; }

        public CompositeDevice CurrentDevice
        {
            get { return (CompositeDevice)GetValue(CurrentDeviceProperty); }
            set { SetValue(CurrentDeviceProperty, value); }
        }

        protected IList<Function<IEnumerable>> Jobs { get; set; }

        public ActionsWindow()
        {
			InitializeComponent();
            Jobs = new List<Function<IEnumerable>>();
        }

        public void AddJob(Function<IEnumerable> job)
        {
            Jobs.Add(job);
        }

        protected override bool ShouldHookWindowMessages()
        {
            return true;
        }

        protected override IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The devices service sees each message first; only messages it leaves unhandled reach
            // the base window procedure.
            IntPtr retVal = Services.DevicesService.DevicesEventsCallBack(hwnd, msg, wParam, lParam, ref handled);
            if (handled)
            {
                return retVal;
            }
            return base.WindowProc(hwnd, msg, wParam, lParam, ref handled);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.waitControl.Handle<IServices>(Services, DoWork);
        }

        private IEnumerable DoWork(IServices services)
        {
            try
            {
                foreach (Function<IEnumerable> job in Jobs)
                {
                    // Each job returns a lazy sequence, so its work advances only as the wait
                    // control pulls the next step, and the closed check runs between steps.
                    foreach (object jobStep in job())
                    {
                        if (IsClosed)
                        {
                            yield break;
                        }
                        yield return jobStep;
                    }
                }
            }
            finally
            {
                // JobsEnded must be set before Close, so that OnInternalClosing lets the window
                // close without the confirmation prompt.
                this.JobsEnded = true;
                if (!IsClosing && !IsClosed)
                {
                    Close();
                }
            }
        }

        public void SetCurrentDevice(CompositeDevice device)
        {
            CurrentDevice = device;
        }

        protected override void OnInternalClosing(CancelEventArgs e)
        {
            // While jobs are still running, closing is cancelled unless the user confirms.
            e.Cancel = !this.JobsEnded && !Ask(WindowIdentifiers.DefaultAsk, GlobalResources.CloseActionsConfirm);

            if (this.JobsEnded)
                e.Cancel = false;

            base.OnInternalClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            
            this.waitControl.IsClosed = true;
        }
    }
}
