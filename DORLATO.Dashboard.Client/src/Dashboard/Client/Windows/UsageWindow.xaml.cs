/*
 * Code-behind for a XAML window built on the shared BaseWindow.
 */
using DORLATO.Dashboard.UI.Windows;

namespace DORLATO.Dashboard.Client.Windows
{
    public partial class UsageWindow : BaseWindow
    {
        public UsageWindow()
        {
            // Builds the controls declared in the markup; without this the window shows nothing.
            InitializeComponent();
        }
    }
}
