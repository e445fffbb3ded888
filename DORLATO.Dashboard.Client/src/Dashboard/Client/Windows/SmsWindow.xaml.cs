/*
 * Shows one message and offers a reply command. Whether the reply is allowed is decided by the
 * dongle's SMS store service. Running it opens a writer window filled in with the sender's contact
 * and formatted number. When that child dialog returns true, the message is marked read and this
 * window closes with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI;
namespace DORLATO.Dashboard.Client.Windows
{
    public partial class SmsWindow : SimWindow
    {
        public static readonly DependencyProperty SmsProperty =
            DependencyProperty.Register("Sms", typeof(Sms), typeof(SmsWindow));

        public SmsWindow()
        {
            InitializeComponent();
        }

        public Sms Sms
        {
            get { return (Sms)GetValue(SmsProperty); }
            set { SetValue(SmsProperty, value); }
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // DongleService is checked first so the chained SimService lookup is skipped when no
            // service is assigned.
            e.CanExecute = DongleService != null && DongleService.SimService.SmsStoreService.CanReply(Sms);
            e.Handled = true;
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ReplySms(Sms);
            e.Handled = true;
        }

        private void ReplySms(Sms sms)
        {
            // With no message, the writer opens with an empty number and no contact.
            string number = string.Empty;
            PhoneContact contact = null;
            if (sms != null)
            {
                contact = sms.Contact;
                number = sms.User.FormattedNumber;
            }
            // The nested initializer sets properties on the window's existing Writer object rather
            // than creating a new one.
            SmsWriterWindow window = new SmsWriterWindow()
            {
                DongleService = this.DongleService,
                Writer = { Number = number, SelectedContact = contact }
            };
            if (this.ShowModalChild(window))
            {
                sms.IsRead = true;
                this.CloseDialog(true);
            }
        }
    }
}
