using System.Windows;
using System.Windows.Controls;

namespace DORLATO.Dashboard.UI.Controls
{
    /// <summary>
    /// Class IpAddressTextBox.
    /// </summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public partial class IpAddressTextBox : UserControl
    {
        /// <summary>
        /// The ip address property
        /// </summary>
        public static readonly DependencyProperty IpAddressProperty =
            DependencyProperty.Register("IpAddress", typeof(string), typeof(IpAddressTextBox),
                                        new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The has error property
        /// </summary>
        public static readonly DependencyProperty HasErrorProperty =
            DependencyProperty.Register("HasError", typeof(bool), typeof(IpAddressTextBox), new UIPropertyMetadata(false));

        /// <summary>
        /// Initializes a new instance of the <see cref="IpAddressTextBox"/> class.
        /// </summary>
        public IpAddressTextBox()
        {
            // Connects the XAML binding and the Validation.Error handler.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        /// <value>The ip address.</value>
        public string IpAddress
        {
            // Defaults to an empty string and binds two-way by default. The text box pushes every
            // keystroke back to the source.
            get { return (string)GetValue(IpAddressProperty); }
            set { SetValue(IpAddressProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IpAddressTextBox" /> has error.
        /// </summary>
        /// <value><c>true</c> if has error; otherwise, <c>false</c>.</value>
        public bool HasError
        {
            // HasError is registered without BindsTwoWayByDefault, so a form binding to it needs
            // Mode=TwoWay or OneWayToSource to receive the flag.
            get { return (bool)GetValue(HasErrorProperty); }
            set { SetValue(HasErrorProperty, value); }
        }

        /// <summary>
        /// Handles the Error event of the ipAddressTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ValidationErrorEventArgs"/> instance containing the event data.</param>
        private void ipAddressTextBox_Error(object sender, ValidationErrorEventArgs e)
        {
            // HasError follows the validation state of the element that raised the event, so a
            // new error followed by removal of the old one keeps the flag set. The binding raises
            // these events only because it sets NotifyOnValidationError.
            HasError = Validation.GetHasError((DependencyObject)e.OriginalSource);
        }


    }
}
