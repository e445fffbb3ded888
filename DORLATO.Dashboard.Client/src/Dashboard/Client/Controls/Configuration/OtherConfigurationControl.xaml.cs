namespace DORLATO.Dashboard.Client.Controls.Configuration
{
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.UI.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using MainConnectionType = DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType;

    /// <summary>
    /// Représente le contrôle de configuration pour les paramètres autres.
    /// </summary>
    public partial class OtherConfigurationControl : TSUserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Identifie la propriété de dépendance <see cref="Services"/>.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty =
            DependencyProperty.Register("Services", typeof(IServices), typeof(OtherConfigurationControl), new UIPropertyMetadata(null));

        /// <summary>
        /// Identifie la propriété de dépendance <see cref="Settings"/>.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty =
            DependencyProperty.Register("Settings", typeof(UserSettings), typeof(OtherConfigurationControl), new UIPropertyMetadata(null));

        #endregion

        #region Constructors

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="OtherConfigurationControl"/>.
        /// </summary>
        public OtherConfigurationControl()
        {
            // InitializeComponent must run first: it loads the XAML and wires x:Name fields, so
            // any code placed before it sees no child elements.
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Obtient ou définit les services utilisés par le contrôle.
        /// </summary>
        public IServices Services
        {
            // This wrapper is bypassed when WPF binds or animates the property; it goes straight
            // to ServicesProperty, so no logic added here would run on those paths.
            get { return (IServices)this.GetValue(ServicesProperty); }
            // Default is null, so callers must assign Services before the panel relies on it; a
            // binding to a missing source also leaves null.
            set { this.SetValue(ServicesProperty, value); }
        }

        /// <summary>
        /// Obtient ou définit les paramètres utilisateur stocker dans le fichier .ini.
        /// </summary>
        public UserSettings Settings
        {
            // WPF bindings call GetValue on SettingsProperty directly, not this getter; validation
            // or side effects belong in property metadata callbacks.
            get { return (UserSettings)this.GetValue(SettingsProperty); }
            // Metadata has no change callback, so replacing Settings raises no event in this
            // class; only bindings on the property notice.
            set { this.SetValue(SettingsProperty, value); }
        }

        #endregion

        /// <summary>
        /// A check box per connection type shows whether its pane is among the displayed ones.
        /// </summary>
        private void OtherConfigurationControl_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox box in displayedConnections.Children)
            {
                box.IsChecked = Settings != null && Settings.DisplayedConnections != null
                                && Settings.DisplayedConnections.Contains((MainConnectionType)box.Tag);
            }
        }

        /// <summary>
        /// A new list, in the check boxes' order: the panes are built again when the list changes.
        /// </summary>
        private void DisplayedConnection_Click(object sender, RoutedEventArgs e)
        {
            var types = new MainConnectionTypes();
            foreach (CheckBox box in displayedConnections.Children)
            {
                if (box.IsChecked == true)
                {
                    types.Add((MainConnectionType)box.Tag);
                }
            }
            Settings.DisplayedConnections = types;
        }
    }
}
