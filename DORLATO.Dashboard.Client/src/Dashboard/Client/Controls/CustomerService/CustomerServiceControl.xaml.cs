namespace DORLATO.Dashboard.Client.Controls.CustomerService
{
    using System.Windows;
    using System.Windows.Controls;
    using DORLATO.Dashboard.Client.Interfaces;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.Resources;
    using DORLATO.Dashboard.UI.Controls;

    /// <summary>
    /// Représente le contrôle d'affichage du service client.
    /// </summary>
    public partial class CustomerServiceControl : TSUserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Identifie la propriété de dépendance <see cref="Services"/>.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty =
            DependencyProperty.Register("Services", typeof(IServices), typeof(CustomerServiceControl), new UIPropertyMetadata(null));

        /// <summary>
        /// Identifie la propriété de dépendance <see cref="SettingsHelper"/>.
        /// </summary>
        public static readonly DependencyProperty SettingsHelperProperty =
            DependencyProperty.Register("SettingsHelper", typeof(ISettingsHelper), typeof(CustomerServiceControl), new UIPropertyMetadata(null));

        #endregion

        #region Constructors

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="CustomerServiceControl"/>.
        /// </summary>
        public CustomerServiceControl()
        {
            // Loads the XAML; keep other setup after this call so named elements exist.
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Obtient ou définit les services utilisés par le contrôle.
        /// </summary>
        public IServices Services
        {
            // Default is null until the host assigns it; readers must tolerate null.
            get { return (IServices)this.GetValue(ServicesProperty); }
            // Call from the owning UI thread; SetValue throws from any other thread.
            set { this.SetValue(ServicesProperty, value); }
        }

        /// <summary>
        /// Obtient ou définit le helper des paramètres.
        /// </summary>
        public ISettingsHelper SettingsHelper
        {
            // WPF data binding skips this getter and reads SettingsHelperProperty directly.
            get { return (ISettingsHelper)this.GetValue(SettingsHelperProperty); }
            // No change callback is registered, so assigning a new helper triggers nothing in this
            // class.
            set { this.SetValue(SettingsHelperProperty, value); }
        }

        #endregion
    }
}
