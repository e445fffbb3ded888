/*
 * The light-view mobile connection control exposes an IServices dependency property. The
 * constructor takes it from the factory's library before InitializeComponent, so the value is
 * already set when the markup is built.
 */
using System.Windows;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Controls;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Controls.Networks.Light
{
    /// <summary>
    /// Logique d'interaction pour MobileControl.xaml
    /// </summary>
    public partial class MobileControl : TSUserControl
    {
        #region public static readonly DependencyProperty ServicesProperty

        /// <summary>
        /// The metadata only states the null default; no change callback is attached, unlike the
        /// light Wi-Fi control.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty =
         DependencyProperty.Register("Services", typeof(IServices), typeof(MobileControl), new UIPropertyMetadata(null));

        #endregion

        #region public IServices Services { get; set; }

        public IServices Services
        {
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        #endregion

        #region public MobileControl()

        public MobileControl()
        {
            if (Factory.Instance.Library != null)
                Services = Factory.Instance.Library.Services;

            InitializeComponent();
        }

        #endregion
    }
}
