using DORLATO.Dashboard.UI.Windows;

namespace DORLATO.Dashboard.Client.Windows
{
    /// <summary>
    /// Logique d'interaction pour FlasherWindow.xaml
    /// </summary>
    public partial class FlasherWindow : BaseWindow
    {
        /// <summary>
        /// Derives from BaseWindow, so the XAML root must stay ui:BaseWindow or the partial class
        /// halves disagree.
        /// </summary>
        public FlasherWindow()
        {
            InitializeComponent();
        }
    }
}
