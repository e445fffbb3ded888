/*
 * Hosts tabs filled from the Usage plug-in group and keeps the consumption display refreshed.
 * Assigning Services moves the RefreshRequested subscription from the old instance to the new one.
 * Refresh requests are ignored while the control is hidden, and becoming visible triggers a
 * refresh instead, so a hidden control catches up when it is shown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Shell;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.ClientCommands;
using DORLATO.Dashboard.CoreUI.Collections;
using DORLATO.Dashboard.Helpers.Specific;
using DORLATO.Dashboard.Library;
using DORLATO.Dashboard.Settings.ApplicationScope;
using DORLATO.Dashboard.UI.Controls;
using DORLATO.Dashboard.UI.Windows;
using DORLATO.SimEap.AuthLibrary;

namespace DORLATO.Dashboard.Client.Controls.Usage
{
    ///<Summary>
    /// Logique d'interaction pour UsageControl.xaml
    ///</Summary>
    public partial class UsageControl : TSUserControl
    {
        /// <summary>
        /// The change callback rewires the event subscription on every change, including a change
        /// to or from null.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register(
            "Services",
            typeof(IServices),
            typeof(UsageControl),
            new UIPropertyMetadata(null, ServicesChanged));

        public IServices Services
        {
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        public UsageControl()
        {
            InitializeComponent();
            // The tabs of the Usage plug-ins (mobile, Wi-Fi usage).
            usageTabs.ItemsSource = new PluginsCompositeCollection { PluginsGroup = PluginsGroups.Default.Usage };
        }

        /// <summary>
        /// The callback is static, so the instance comes from d. Unsubscribing the old value first
        /// stops a replaced service from still refreshing this control and from keeping it alive
        /// through its handler list.
        /// </summary>
        static void ServicesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as UsageControl;
            if (source == null) return;

            var oldServices = e.OldValue as IServices;
            if (oldServices != null)
            {
                oldServices.RefreshRequested -= source.Services_RefreshRequested;
            }

            var newServices = e.NewValue as IServices;
            if (newServices != null)
            {
                newServices.RefreshRequested += source.Services_RefreshRequested;
            }
        }

        void Services_RefreshRequested(object sender, EventArgs e)
        {
            // Si le controls n'est pas visible, ne pas mettre-à-jour l'IHM.
            if (!this.IsVisible) return;

            RefreshConsumption();
        }

        private void InfoConso_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is a boxed bool. A change to false does nothing, so only showing the
            // control refreshes it.
            bool isVisible = Convert.ToBoolean(e.NewValue);
            if (isVisible)
                RefreshConsumption();
        }
    }
}
