/*
 * Base window that ties itself to the current device of an IDongleService and closes when that
 * device changes. On Loaded it stores CurrentDongle in CDevice and subscribes to
 * CurrentDongleChanged. On Unloaded it unsubscribes and clears CDevice. The change event is passed
 * to the UI thread, where the window compares the service's current device with its stored one
 * and, if the window is visible, closes with a false result. DongleService has to be set before
 * Loaded, because it is read only at that point.
 */
using System;
using System.Windows;
using DORLATO.Dashboard.UI.Windows;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Client.Common;

namespace DORLATO.Dashboard.Client.Windows
{
    public class SimWindow : BaseWindow
    {
        public static readonly DependencyProperty DongleServiceProperty =
            DependencyProperty.Register("DongleService", typeof(IDongleService), typeof(SimWindow),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Device current when the window loaded, used as the reference for detecting a change;
        /// null before Loaded and after Unloaded.
        /// </summary>
        protected CompositeDevice CDevice { get; private set; }

        public IDongleService DongleService
        {
            get { return (IDongleService)GetValue(DongleServiceProperty); }
            set { SetValue(DongleServiceProperty, value); }
        }

        public SimWindow()
        {
            this.Loaded += SimWindow_Loaded;
            this.Unloaded += SimWindow_Unloaded;
        }

        private void SimWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (DongleService != null)
            {
                this.CDevice = DongleService.CurrentDongle;
                // Subscribed on load and removed on unload, so the service stops holding this
                // window's handler once the window unloads.
                DongleService.CurrentDongleChanged += DongleService_CurrentDongleChanged;
            }
        }

        private void SimWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DongleService != null)
            {
                DongleService.CurrentDongleChanged -= DongleService_CurrentDongleChanged;
                this.CDevice = null;
            }
        }

        private void DongleService_CurrentDongleChanged(object sender, EventArgs e)
        {
            // Raised on the thread that set the device: the window is read and closed on its own.
            TaskManager.InvokeInUI(this.OnDeviceChanged);
        }

        private void OnDeviceChanged()
        {
            // A change event whose device still equals the stored one is ignored, so only a real
            // switch closes the window.
            if (DongleService != null && DongleService.CurrentDongle != this.CDevice)
            {  
                
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.Gui, "Device changed => try closing {0}", new object[] { this.GetType().Name });
                this.TryClose();
              }
        }
    
        private void TryClose()
        {
            if (this.IsVisible)
            {
                // Closes only a visible window, with a false result.
                CloseDialog(false);
            }
        }
    }
}
