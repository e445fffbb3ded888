/*
 * The light-view LAN control is built like its full-view counterpart: an IServices dependency
 * property that the constructor takes from the factory's library, if present, before
 * InitializeComponent loads the markup.
 */
using System.Windows;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Controls;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Controls.Networks.Light
{
    /// <summary>
    /// Logique d'interaction pour LanControl.xaml
    /// </summary>
    public partial class LanControl : TSUserControl
    {
        #region public static readonly DependencyProperty ServicesProperty

        /// <summary>
        /// Registered without metadata, so the default value is null and no change callback runs
        /// when Services is set.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty =
         DependencyProperty.Register("Services", typeof(IServices), typeof(LanControl));

        #endregion

        #region public IServices Services { get; set; }

        public IServices Services
        {
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        #endregion

        #region public LanControl()

        public LanControl()
        {
            // Library may be null; in that case Services is left unset here rather than failing.
            if (Factory.Instance.Library != null)
                Services = Factory.Instance.Library.Services;

            InitializeComponent();
        }

        #endregion
    }
}
