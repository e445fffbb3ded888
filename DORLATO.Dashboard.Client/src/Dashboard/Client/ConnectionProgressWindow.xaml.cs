/*
 * A window that shows, activates or closes itself according to the connection state assigned to
 * it. Setting State stores the value and then calls Display, which decides what the window does. A
 * state other than NotConnected or Disconnected shows the window only if CanShow is already true,
 * so set CanShow before assigning such a state.
 */
using DORLATO.Dashboard.UI.Windows;
using System.Windows;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;

namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Interaction logic for ConnectionProgressWindow.xaml
    /// </summary>
    public partial class ConnectionProgressWindow : BaseWindow
    {
        /// <summary>
        /// The default is NotConnected, so the window starts out treated as closed.
        /// </summary>
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof (ConnectionState), typeof (ConnectionProgressWindow), new UIPropertyMetadata(ConnectionState.NotConnected));
        public static readonly DependencyProperty Connection3GServiceProperty = DependencyProperty.Register("Connection3GService", typeof (IConnection3GService), typeof (ConnectionProgressWindow), new UIPropertyMetadata(null));

        public ConnectionProgressWindow()
        {
            InitializeComponent();
        }

        public bool CanShow { get; set; }

        public IConnection3GService Connection3GService
        {
            get { return (IConnection3GService) GetValue(Connection3GServiceProperty); }
            set { SetValue(Connection3GServiceProperty, value); }
        }

        /// <summary>
        /// Connexion State.
        /// </summary>
        public ConnectionState State
        {
            get { return (ConnectionState)GetValue(StateProperty); }
            set
            {
                SetValue(StateProperty, value);
                // No change callback is registered, so Display runs only through this setter and
                // not when a binding sets StateProperty.
                Display();
            }
        }

        /// <summary>
        /// Display Logic.
        /// </summary>
        private void Display()
        {
            switch (State)
            {
                case ConnectionState.NotConnected:
                case ConnectionState.Disconnected:
                    // Once a WPF window is closed, it cannot be shown again.
                    Close();
                    break;
                default:
                    if (!IsVisible && CanShow)
                    {
                        Show(); // Display the Window 
                    }
                    // Activate needs a visible window, so a hidden window with CanShow false is
                    // left untouched.
                    if (!IsActive && IsVisible)
                    {
                        Activate();
                    }
                    break;
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // This only forces a redraw.
            InvalidateVisual();
        }
    }
}
