/*
 * Start-up splash window; its only code runs the XAML initialisation on top of BaseWindow.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.UI.Windows;

namespace DORLATO.Dashboard.Client.Windows
{
    /// <summary>
    /// Interaction logic for SplashScreenStart.xaml
    /// </summary>
    public partial class SplashScreenStart : BaseWindow
    {
        public SplashScreenStart() : base()
        {
            InitializeComponent();
        }
    }
}
