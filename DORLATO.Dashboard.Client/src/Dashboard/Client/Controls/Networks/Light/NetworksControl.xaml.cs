/*
 * Lists the network controls for the light view. A caller or binding sets DisplayedConnections.
 * Each time that property's value changes, the static callback routes to OnDisplayedConnections,
 * which passes the list to the light converter and stores the resulting controls in
 * DisplayedControls, a property only this class can write. Changing the items of the same list in
 * place does not fire the callback, so a new list must be assigned to refresh the controls.
 */
using DORLATO.DashBoard.Core.BusinessEntities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.Controls.Networks.Light
{
    /// <summary>
    /// Logique d'interaction pour NetworksControl.xaml
    /// </summary>
    public partial class NetworksControl : UserControl
    {
        #region public static readonly DependencyProperty DisplayedControlsProperty

        public static readonly DependencyProperty DisplayedControlsProperty =
            DependencyProperty.Register("DisplayedControls", typeof(IList), typeof(NetworksControl));

        #endregion

        #region public static readonly DependencyProperty DisplayedConnectionsProperty

        public static readonly DependencyProperty DisplayedConnectionsProperty =
            DependencyProperty.Register("DisplayedConnections", typeof(IList<MainConnectionType>), typeof(NetworksControl), new PropertyMetadata(null, DisplayedConnectionsChanged));

        #endregion

        private static void DisplayedConnectionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NetworksControl networksControl = d as NetworksControl;

            if (networksControl != null)
                networksControl.OnDisplayedConnections();
        }

        /// <summary>
        /// Created once per instance in the constructor and reused for every conversion.
        /// </summary>
        internal MainConnectionTypeConverter ConnectionTypeConverter { get; private set; }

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

        private void OnDisplayedConnections()
        {
            this.DisplayedControls = this.ConnectionTypeConverter.Convert(this.DisplayedConnections);
        }

        public NetworksControl()
        {
            // This must come before InitializeComponent: if the markup sets DisplayedConnections,
            // the change callback reads this converter and would otherwise hit null.
            ConnectionTypeConverter = new MainConnectionTypeConverter();

            InitializeComponent();
        }
    }
}
