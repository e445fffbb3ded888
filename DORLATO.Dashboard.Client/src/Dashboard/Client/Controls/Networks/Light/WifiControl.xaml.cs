/*
 * Keeps the network list's selection on the Wi-Fi service's main connection. Assigning Services,
 * which the constructor does from the factory's library, runs ServicesChanged, and ServicesChanged
 * moves the Connected handler from the old WifiService to the new one. When Connected fires, the
 * handler passes UpdateSelection to TaskManager.InvokeInUI. UpdateSelection then sets
 * wifiNetworks.SelectedItem to WifiService.MainConnection.
 */
using System;
using System.Windows;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Controls;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Controls.Networks.Light
{
    /// <summary>
    /// Logique d'interaction pour WifiControl.xaml
    /// </summary>
    public partial class WifiControl : TSUserControl
    {
        #region public static readonly DependencyProperty ServicesProperty

        public static readonly DependencyProperty ServicesProperty =
            DependencyProperty.Register("Services", typeof(IServices), typeof(Light.WifiControl), new UIPropertyMetadata(null, ServicesChanged));

        #endregion

        #region public IServices Services { get; set; }

        public IServices Services
        {
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        #endregion

        #region public WifiControl()

        public WifiControl()
        {
            // This assignment runs before InitializeComponent, so the Connected subscription
            // already exists when the markup is built.
            if (Factory.Instance.Library != null)
                Services = Factory.Instance.Library.Services;

            InitializeComponent();
        }

        #endregion

        private static void ServicesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Light.WifiControl wifiControl = d as Light.WifiControl;

            if (wifiControl != null)
            {
                // Unhooking the old service first stops a replaced service from calling back into
                // this control and from keeping it alive through the event subscription.
                IServices oldServices = e.OldValue as IServices;
                if (oldServices != null && oldServices.WifiService != null)
                {
                    oldServices.WifiService.Connected -= wifiControl.wifiService_Connected;
                }

                IServices newServices = e.NewValue as IServices;
                if (newServices != null && newServices.WifiService != null)
                {
                    newServices.WifiService.Connected += wifiControl.wifiService_Connected;
                }
            }
        }

        /// <summary>
        /// The selection touches the wifiNetworks element, so it is routed through
        /// TaskManager.InvokeInUI instead of being run directly in the event handler.
        /// </summary>
        private void wifiService_Connected(Object sender, EventArgs e)
        {
            TaskManager.InvokeInUI(UpdateSelection);
        }

        private void UpdateSelection()
        {
            // A null Services, WifiService or MainConnection leaves the current selection
            // unchanged.
            if (this.Services != null)
            {
                IWifiService wifiService = this.Services.WifiService;

                if (wifiService != null && wifiService.MainConnection != null)
                {
                    this.wifiNetworks.SelectedItem = wifiService.MainConnection;
                }
            }
        }
    }
}
