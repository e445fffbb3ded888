/*
 * Modal window that lists devices from a bound devices service and lets the user pick one or start
 * a driver install on it. Each command handler reads its device from the command parameter.
 * Selecting stores the device in SelectedDevice, sets the modal result to true and closes the
 * window, so a caller should read SelectedDevice only after a true result. The install commands
 * pass the device to DriverInstallationWindow and leave this window open.
 */
using System.Windows;
using System.Windows.Input;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Service.Helper;

namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Logique d'interaction pour DevicesSelector.xaml
    /// </summary>
    public partial class DevicesSelector : BaseWindow
    {
        #region DependencyProperties

        public static readonly DependencyProperty SelectedDeviceProperty = DependencyProperty.Register("SelectedDevice", typeof(CompositeDevice), typeof(DevicesSelector), new UIPropertyMetadata(null));
        public static readonly DependencyProperty DevicesServiceProperty = DependencyProperty.Register("DevicesService", typeof(IDevicesService), typeof(DevicesSelector), new UIPropertyMetadata(null));

        public CompositeDevice SelectedDevice
        {
            get { return (CompositeDevice)GetValue(SelectedDeviceProperty); }
            set { SetValue(SelectedDeviceProperty, value); }
        }
        public IDevicesService DevicesService
        {
            get { return (IDevicesService)GetValue(DevicesServiceProperty); }
            set { SetValue(DevicesServiceProperty, value); }
        }

        #endregion
        
        public DevicesSelector()
        {
            InitializeComponent();
        }

        private void refresh_Click(object sender, RoutedEventArgs e)
        {
            // DevicesService defaults to null, so it must be set before the refresh button is
            // clicked.
            DevicesService.Refresh();
        }

        private void SelectDevice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // All three commands are always enabled; the command parameter is not checked here.
            e.CanExecute = true;
            e.Handled = true;
        }
        private void InstallDevice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }
        private void FullInstallDevice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void InstallDevice_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The cast throws if the parameter is not a CompositeDevice. Passing false requests
            // the normal install, while FullInstallDevice_Executed passes true.
            CompositeDevice device = (CompositeDevice)e.Parameter;
            DriverInstallationWindow.InstallDevice(device, false);
        }
        private void FullInstallDevice_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CompositeDevice device = (CompositeDevice)e.Parameter;
            DriverInstallationWindow.InstallDevice(device, true);
        }
        private void SelectDevice_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The choice is stored before the result is set and the window closes, so it is
            // already in place when the modal call returns.
            SelectedDevice = (CompositeDevice)e.Parameter;
            this.ModalResult = true;
            this.Close();
        }
    }
}
