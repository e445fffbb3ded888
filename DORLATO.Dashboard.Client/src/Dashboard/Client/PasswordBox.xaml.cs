/*
 * Code-behind of a modal PIN/password prompt. The PinInfo dependency property carries data for the
 * window's bindings. The enter-PIN command stays disabled until the typed password passes the
 * validation rule taken from the window's XAML resources. Executing the command sets ModalResult
 * to true and closes the window; the other handlers only write trace lines.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Client
{
    public partial class PasswordWindow
    {
        public static readonly DependencyProperty PinInfoProperty = DependencyProperty.Register
            (
                "PinInfo", typeof(PinInfo), typeof(PasswordWindow),
                new UIPropertyMetadata(null)
            );

        public PasswordWindow()
        {
            TraceWriter.WriteLine(DiagnosticSwitches.PasswordActions, "Password window creating");
            InitializeComponent();
            // Must follow InitializeComponent, which loads the resources. A missing key yields
            // null here, and a resource of another type makes the cast throw.
            PasswordRule = (ValidationRule)Resources["passwordRule"];
            TraceWriter.WriteLine(DiagnosticSwitches.PasswordActions, "Password window created");
        }

        protected ValidationRule PasswordRule { get; set; }

        public string Password
        {
            // Read from the control on each access; the password is not stored in a field.
            get { return passwordBox.Password; }
        }

        public PinInfo PinInfo
        {
            get { return (PinInfo)GetValue(PinInfoProperty); }
            set { SetValue(PinInfoProperty, value); }
        }

        private void EnterPin_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // With no rule, CanExecute keeps its default of false, so the command stays disabled.
            if (PasswordRule != null)
            {
                ValidationResult validationResult = PasswordRule.Validate(Password, System.Threading.Thread.CurrentThread.CurrentCulture);
                e.CanExecute = validationResult.IsValid;
            }
            e.Handled = true;
        }

        private void EnterPin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TraceWriter.WriteLine(DiagnosticSwitches.PasswordActions, "Password button clicked");
            // Set before Close, so the value is already in place once the window has closed.
            ModalResult = true;
            Close();
            e.Handled = true;
        }

        private void SimWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TraceWriter.WriteLine(DiagnosticSwitches.PasswordActions, "Password window visibility changed to " + e.NewValue);
        }

        private void SimWindow_Closed(object sender, System.EventArgs e)
        {
            TraceWriter.WriteLine(DiagnosticSwitches.PasswordActions, "Password window closed");
        }
    }
}
