namespace DORLATO.Dashboard.Client.Controls.Configuration
{
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.UI.Controls;
    using System.Windows;

    /// <summary>
    /// Représente le contrôle de configuration pour les paramètres standards.
    /// </summary>
    public partial class StandardConfigurationControl : TSUserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Identifie la propriété de dépendance <see cref="Services"/>.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty =
            DependencyProperty.Register("Services", typeof(IServices), typeof(StandardConfigurationControl), new UIPropertyMetadata(null));

        /// <summary>
        /// Identifie la propriété de dépendance <see cref="Settings"/>.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty =
            DependencyProperty.Register("Settings", typeof(UserSettings), typeof(StandardConfigurationControl), new UIPropertyMetadata(null));

        #endregion

        #region Constructors

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="StandardConfigurationControl"/>.
        /// </summary>
        public StandardConfigurationControl()
        {
            // Must stay first: runAtWindowsStart and resetParams are only assigned once the XAML
            // loads, and touching them earlier throws.
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Obtient ou définit les services utilisés par le contrôle.
        /// </summary>
        public IServices Services
        {
            // The default value is null; code reading Services before the host sets it must handle
            // null.
            get { return (IServices)this.GetValue(ServicesProperty); }
            // SetValue on a dependency property needs the UI thread that owns the control, or WPF
            // throws.
            set { this.SetValue(ServicesProperty, value); }
        }

        /// <summary>
        /// Obtient ou définit les paramètres utilisateur stocker dans le fichier .ini.
        /// </summary>
        public UserSettings Settings
        {
            // Bindings reach SettingsProperty without this getter, so extra logic here would be
            // skipped.
            get { return (UserSettings)this.GetValue(SettingsProperty); }
            set { this.SetValue(SettingsProperty, value); }
        }

        #endregion

        private void ResetParams_Click(object sender, RoutedEventArgs e)
        {
            Root.SettingsHelper.Reset(BusinessEntities.SettingsSection.All);
        }
    }
}
