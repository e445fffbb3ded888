using System.Windows;
using DORLATO.Dashboard.Client.Interfaces;
using DORLATO.Dashboard.UI.Windows;

namespace DORLATO.Dashboard.Client.Windows
{
    /// <summary>
    /// The mobile settings (APN, access technology, PIN) in their own window (the Light view's
    /// band-selection command).
    /// </summary>
    public partial class ConfigurationWindow : BaseWindow
    {
        public static readonly DependencyProperty SettingsHelperProperty =
            DependencyProperty.Register("SettingsHelper", typeof(ISettingsHelper), typeof(ConfigurationWindow), new UIPropertyMetadata(null));

        public ConfigurationWindow()
        {
            InitializeComponent();
        }

        public ISettingsHelper SettingsHelper
        {
            get { return (ISettingsHelper)GetValue(SettingsHelperProperty); }
            set { SetValue(SettingsHelperProperty, value); }
        }
    }
}
