using Microsoft.Win32;
using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.UI.Common;
using DORLATO.Dashboard.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace DORLATO.Dashboard.Client.Controls.Configuration
{
    /// <summary>
    /// Interaction logic for SmsControl.xaml
    /// </summary>
    public partial class SmsControl : UserControl
    {
        #region Dependency properties
        /// <summary>
        /// Settings dependency property.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register("Settings", typeof(UserSettings), typeof(SmsControl), new UIPropertyMetadata(null));


        /// <summary>
        /// Services dependency property.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register("Services", typeof(IServices), typeof(SmsControl), new UIPropertyMetadata(null));


        /// <summary>
        /// Gets or sets services.
        /// </summary>
        public IServices Services
        {
            // Services is bound by the host like the other panels. Its default is null until
            // assigned, so handlers using it depend on the host setting it first.
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }


        /// <summary>
        /// Gets or sets user settings.
        /// </summary>
        public UserSettings Settings
        {
            // Settings also defaults to null. It must be bound before anything in this panel reads
            // or writes user SMS values, or those reads will fail.
            get { return (UserSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SmsControl()
        {
            // InitializeComponent creates the resetCenterNumber button from the markup. The field
            // stays null until this call has run, so no code may use it earlier.
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Clears the centre number on the SIM, then reads it back into the settings.
        /// </summary>
        private void ResetCenterNumber_Click(object sender, RoutedEventArgs e)
        {
            Root.SettingsHelper.Reset(SettingsSection.SmsCenterNumber);
        }
    }
}
