/*
 * Shows one Sms held in a dependency property and, when its command runs, opens a modal
 * SmsWriterWindow prefilled with that message's number and contact; if the writer returns true,
 * the message is marked read and this window closes with a true ModalResult.
 */
using System.Windows;
using System.Windows.Input;

using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Client {
    public partial class SmsWindow : SimWindow {
        /// <summary>
        /// Defaults to null, so the command handler must cope with no message being set.
        /// </summary>
        public static readonly DependencyProperty SmsProperty =
            DependencyProperty.Register("Sms", typeof(Sms), typeof(SmsWindow),
                                        new UIPropertyMetadata(null));

        public Sms Sms {
            get { return (Sms) GetValue(SmsProperty); }
            set { SetValue(SmsProperty, value); }
        }

        public SmsWindow() {
            InitializeComponent();
        }

        /// <summary>
        /// The command is always enabled, even when Sms is null.
        /// </summary>
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e) {
            string number = string.Empty;
            PhoneContact contact = null;

            // With no Sms, the writer opens with an empty number and no selected contact.
            if (Sms != null) {
                contact = Sms.Contact;
                number = Sms.User.FormattedNumber;
            }

            // The writer shares this window's Connection3GService.
            SmsWriterWindow window = new SmsWriterWindow() {
                Connection3GService = Connection3GService
            };
            window.Writer.Number = number;
            window.Writer.SelectedContact = contact;

            // A false result leaves this window open and the message's IsRead unchanged.
            if (window.ShowModal()) {
                ModalResult = true;
                if (Sms != null)
                    Sms.IsRead = true;
                Close();
            }

            e.Handled = true;
        }
    }
}
