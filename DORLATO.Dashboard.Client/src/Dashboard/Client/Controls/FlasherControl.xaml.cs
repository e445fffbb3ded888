/*
 * Code-behind for a user control whose constructor only loads its XAML markup; it keeps no state.
 */
using System.Windows.Controls;

namespace DORLATO.Dashboard.Client.Controls
{
    /// <summary>
    /// Logique d'interaction pour FlasherControl.xaml
    /// </summary>
    public partial class FlasherControl : UserControl
    {
        public FlasherControl()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }
    }
}
