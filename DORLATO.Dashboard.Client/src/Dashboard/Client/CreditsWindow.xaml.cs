/*
 * Code-behind that only builds the window's XAML-defined content.
 */
using DORLATO.Dashboard.UI.Windows;

namespace DORLATO.Dashboard.Client {
    public partial class CreditsWindow : BaseWindow {

        public CreditsWindow() {
            InitializeComponent();
        }
    }
}
