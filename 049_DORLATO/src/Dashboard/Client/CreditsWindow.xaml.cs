namespace DORLATO.DashBoard.Client {
    public partial class CreditsWindow : BaseWindow {

        /// <summary>
        /// Only loads the markup; the window holds no logic of its own.
        /// </summary>
        public CreditsWindow() {
            InitializeComponent();
        }
    }
}
