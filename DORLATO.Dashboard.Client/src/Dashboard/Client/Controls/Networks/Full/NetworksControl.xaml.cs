/*
 * Turns a list of main connection types into the list of controls to show. Setting
 * DisplayedConnections fires a change callback, which runs the converter and replaces
 * DisplayedControls with its output. Only the control itself can set DisplayedControls. The
 * converter is created before InitializeComponent so it already exists if XAML assigns
 * DisplayedConnections during loading.
 */
using DORLATO.DashBoard.Core.BusinessEntities;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.Controls.Networks.Full
{
    /// <summary>
    /// Logique d'interaction pour NetworksControl.xaml
    /// </summary>
    public partial class NetworksControl : UserControl
    {
        #region Dependency properties

        /// <summary>
        /// Derived output: recomputed only from DisplayedConnections, never edited item by item.
        /// </summary>
        public static readonly DependencyProperty DisplayedControlsProperty = DependencyProperty.Register(
            "DisplayedControls", typeof(IList), typeof(NetworksControl), new PropertyMetadata(null));

        public static readonly DependencyProperty DisplayedConnectionsProperty = DependencyProperty.Register(
            "DisplayedConnections", typeof(IList<MainConnectionType>), typeof(NetworksControl), new PropertyMetadata(null, DisplayedConnectionsChanged));

        #endregion

        internal MainConnectionTypeConverter ConnectionTypeConverter { get; private set; }

        #region Properties

        public IList<MainConnectionType> DisplayedConnections
        {
            get { return (IList<MainConnectionType>)GetValue(DisplayedConnectionsProperty); }
            set { SetValue(DisplayedConnectionsProperty, value); }
        }

        public IList DisplayedControls
        {
            get { return (IList)GetValue(DisplayedControlsProperty); }
            private set { SetValue(DisplayedControlsProperty, value); }
        }

        #endregion

        #region Properties update

        /// <summary>
        /// The as-cast with its null check simply ignores senders that are not NetworksControl.
        /// </summary>
        private static void DisplayedConnectionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NetworksControl control = d as NetworksControl;
            if (control != null)
            {
                control.OnDisplayedConnections();
            }
        }

        private void OnDisplayedConnections()
        {
            // Assigning a new list each time, rather than mutating the old one, lets bindings on
            // DisplayedControls see the change; a null DisplayedConnections is passed to Convert
            // as is.
            DisplayedControls = ConnectionTypeConverter.Convert(DisplayedConnections);
        }

        #endregion

        public NetworksControl()
        {
            // Must precede InitializeComponent, because values set from XAML trigger the callback
            // that calls this converter.
            ConnectionTypeConverter = new MainConnectionTypeConverter();
            InitializeComponent();
        }
    }
}
