/*
 * Backs a dialog that edits a contact's name and number through two string dependency properties,
 * both null by default. Whether the close button is enabled depends on the name text box's
 * binding, so the code pushes that text to its source on load and again on each close click. The
 * dialog closes with a true result only if the button is still enabled after that update.
 */
using System.Windows;
using DORLATO.Dashboard.UI.Windows;

namespace DORLATO.Dashboard.Client.Windows
{
    /// <summary>
    /// Interaction logic for PhoneContactWindow.xaml
    /// </summary>
    public partial class PhoneContactWindow : BaseWindow
    {
        #region Constructors

        public PhoneContactWindow()
        {
            InitializeComponent();
            // Validation waits for Loaded, because the bindings are not ready in the constructor.
            Loaded += PhoneContactWindow_Loaded;
        }

        public static readonly DependencyProperty ContactNameProperty = DependencyProperty.Register(
            "ContactName",
            typeof(string),
            typeof(PhoneContactWindow),
            new UIPropertyMetadata(null));

        public string ContactName
        {
            get { return (string)GetValue(ContactNameProperty); }
            set { SetValue(ContactNameProperty, value); }
        }

        public static readonly DependencyProperty ContactNumberProperty = DependencyProperty.Register(
            "ContactNumber",
            typeof(string),
            typeof(PhoneContactWindow),
            new UIPropertyMetadata(null));

        public string ContactNumber
        {
            get { return (string)GetValue(ContactNumberProperty); }
            set { SetValue(ContactNumberProperty, value); }
        }

        #endregion

        #region Event Handling Methods

        private void close_Click(object sender, RoutedEventArgs e)
        {
            ForceValidation();

            // Re-checked after the update, since the forced validation may just have disabled the
            // button.
            if (close.IsEnabled)
            {
                CloseDialog(true);
            }
        }

        #endregion

        #region Methods

        private void PhoneContactWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // c'est le seul endroit ou je sais qu'il n'est pas trop tard
            ForceValidation();
        }

        private void ForceValidation()
        {
            // necessaire pour réevaluer correctement la propriété 'close.IsEnabled'
            nameTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateSource();
        }

        #endregion
    }
}
