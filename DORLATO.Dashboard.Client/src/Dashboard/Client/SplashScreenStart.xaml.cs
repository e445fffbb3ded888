namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Logique d'interaction pour SplashScreenStart.xaml
    /// </summary>
    public partial class SplashScreenStart : BaseWindow
    {
        /// <summary>
        /// Constructeur par défaut de la page
        /// </summary>
        public SplashScreenStart()
        {
            // Loads the XAML layout; named elements stay null until this call runs.
            InitializeComponent();
        }

       
    }
}
