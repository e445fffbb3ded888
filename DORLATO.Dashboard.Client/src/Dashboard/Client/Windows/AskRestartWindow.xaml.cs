/*
 * Shows a dialog that displays an exception and lets the user choose whether to restart, stop or
 * continue. Each button records its choice in Action and closes the dialog. Exception and
 * IgnoreNextTime are dependency properties, so the window's markup can bind to them.
 */
using DORLATO.Dashboard.Client.BusinessEntities;
using System;
using System.Windows;
using DORLATO.Dashboard.UI.Windows;

namespace DORLATO.Dashboard.Client.Windows
{    
    public partial class AskRestartWindow : BaseWindow
    {
        ///////		Public members

        public StartAction Action { get; set; }

        /// <summary>
        /// Defaults to null until the caller assigns the exception to show.
        /// </summary>
        public static readonly DependencyProperty ExceptionProperty =
            DependencyProperty.Register("Exception", typeof(Exception), typeof(AskRestartWindow), new UIPropertyMetadata(null));
        public Exception Exception
        {
            get { return (Exception)GetValue(ExceptionProperty); }
            set { SetValue(ExceptionProperty, value); }
        }


        /// <summary>
        /// Defaults to false and stays readable after the dialog closes.
        /// </summary>
        public static readonly DependencyProperty IgnoreNextTimeProperty =
            DependencyProperty.Register("IgnoreNextTime", typeof(bool), typeof(AskRestartWindow), new PropertyMetadata(false));
        public bool IgnoreNextTime
        {
            get { return (bool)GetValue(IgnoreNextTimeProperty); }
            set { SetValue(IgnoreNextTimeProperty, value); }
        }


        public AskRestartWindow()
        {
            // Set before InitializeComponent, so a dialog closed without pressing any button
            // reports Continue.
            this.Action = StartAction.Continue;
            this.InitializeComponent();
        }

        ///////		Internal methods

        private void Restart_Click(object sender, RoutedEventArgs e)
        { 
            // Action is set before closing, so the chosen value is already in place when the
            // dialog ends.
            this.Action = StartAction.Restart;
            this.CloseDialog( true );
        }

        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            this.Action = StartAction.Stop;
            this.CloseDialog( true );
        }

        private void Continue_Click(object sender, RoutedEventArgs e)
        {
            this.Action = StartAction.Continue;
            this.CloseDialog( true );
        }
    }
}
