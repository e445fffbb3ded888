/*
 * Dialog for entering or editing a contact's name and number, both exposed as dependency
 * properties. The name and number text boxes bind to them. Validation runs when the window loads
 * and again when close is clicked. The window only closes with a positive ModalResult if the close
 * button is still enabled after that check.
 */
using System.Windows;

namespace DORLATO.DashBoard.Client
{
    public partial class PhoneContactWindow : BaseWindow
    {
        public PhoneContactWindow()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(PhoneContactWindow_Loaded);
        }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }
        public static readonly DependencyProperty NameProperty=DependencyProperty.Register("Name", typeof(string), typeof(PhoneContactWindow), new UIPropertyMetadata(null));

        public string Number
        {
            get { return (string)GetValue(NumberProperty); }
            set { SetValue(NumberProperty, value); }
        }
        public static readonly DependencyProperty NumberProperty=DependencyProperty.Register("Number", typeof(string), typeof(PhoneContactWindow), new UIPropertyMetadata(null));

        /// <summary>
        /// Validation runs before IsEnabled is read, so the check sees the text as it is now,
        /// including edits still sitting in a text box that never lost focus.
        /// </summary>
        private void close_Click(object sender, RoutedEventArgs e)
        {
            ForceValidation();
            if (close.IsEnabled)
            {
                ModalResult = true;
                Close();
            }
        }

        private void PhoneContactWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ForceValidation(); // useful if we are editing an existing contact
        }

        /// <summary>
        /// UpdateSource pushes each text box's current text into its bound property, which runs
        /// that binding's validation even if the user never touched the field.
        /// </summary>
        private void ForceValidation()
        {
            nameTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateSource();
            numberTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateSource();
        }
    }
}
