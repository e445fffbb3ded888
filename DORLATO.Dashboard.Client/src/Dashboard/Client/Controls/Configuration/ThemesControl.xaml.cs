/*
 * A WPF user control exposing a bindable UserSettings value through the Settings dependency
 * property; the code-behind adds no change callback and only loads its XAML content in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace DORLATO.Dashboard.Client.Controls.Configuration
{
    public partial class ThemesControl : UserControl
    {
        /// <summary>
        /// Defaults to null until a binding or assignment supplies settings.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register("Settings", typeof(Core.BusinessEntities.UserSettings), typeof(ThemesControl), new UIPropertyMetadata(null));
        public Core.BusinessEntities.UserSettings Settings
        {
            get
            {
                return (Core.BusinessEntities.UserSettings)GetValue(SettingsProperty);
            }
            set
            {
                SetValue(SettingsProperty, value);
            }
        }

        public ThemesControl()
        {
            InitializeComponent();
        }
    }
}
