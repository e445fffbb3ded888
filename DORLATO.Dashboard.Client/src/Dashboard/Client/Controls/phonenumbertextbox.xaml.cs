/*
 * Wraps a text box for phone number entry and reports its validation state as HasError.
 * PhoneNumber binds two-way by default. When the control is loaded, ForceValidation pushes the
 * text box's Text binding to its source, so validation runs before the user types and the error
 * handler can set HasError.
 */
using System.Windows;
using System.Windows.Controls;

namespace DORLATO.Dashboard.Client.Controls
{
    /// <summary>
    /// Interaction logic for PhoneNumberTextBox.xaml
    /// </summary>
    public partial class PhoneNumberTextBox : UserControl
    {
        /// <summary>
        /// Two-way by default, so bindings to PhoneNumber write edits back without stating
        /// Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty PhoneNumberProperty =
            DependencyProperty.Register(
                "PhoneNumber",
                typeof(string),
                typeof(PhoneNumberTextBox),
                new FrameworkPropertyMetadata(default(string), 
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Starts false and is written only by the validation error handler.
        /// </summary>
        public static readonly DependencyProperty HasErrorProperty =
            DependencyProperty.Register(
                "HasError", 
                typeof(bool),
                typeof(PhoneNumberTextBox),
                new UIPropertyMetadata(default(bool)));

        public string PhoneNumber
        {
            get { return (string)GetValue(PhoneNumberProperty); }
            set { SetValue(PhoneNumberProperty, value); }
        }

        public bool HasError
        {
            get { return (bool)GetValue(HasErrorProperty); }
            set { SetValue(HasErrorProperty, value); }
        }

        public PhoneNumberTextBox()
        {
            InitializeComponent();

            // Validation is forced on Loaded, once the bindings from InitializeComponent are in
            // place.
            Loaded += PhoneNumberTextBox_Loaded;
        }
        private void numberTextBox_Error(object sender, System.Windows.Controls.ValidationErrorEventArgs e)
        {
            // HasError follows the validation state of the element that raised the event, so a
            // new error followed by removal of the old one keeps the flag set.
            HasError = Validation.GetHasError((DependencyObject)e.OriginalSource);
        }
        private void PhoneNumberTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            ForceValidation();
        }

        private void ForceValidation()
        {
            // Needs a binding on the text box's Text property, because GetBindingExpression
            // returns null when there is none.
            this.numberTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
    }
}
