/*
 * A user control for the LAN entry of the full network view; its only logic is an IServices
 * dependency property, which the constructor fills from the factory's library, when there is one,
 * before the markup is loaded.
 */
using System.Windows;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Controls;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Controls.Networks.Full
{
    /// <summary>
    /// Logique d'interaction pour LanControl.xaml
    /// </summary>
    public partial class LanControl : TSUserControl
    {
        public static readonly DependencyProperty ServicesProperty =
                DependencyProperty.Register("Services", typeof(IServices), typeof(LanControl));


        public IServices Services
        {
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        public LanControl()
        {
            // Without a library, the assignment is skipped and Services keeps its registered
            // default of null.
            if (Factory.Instance.Library != null)
                Services = Factory.Instance.Library.Services;

            InitializeComponent();
        }
    }
}
