/*
 * Hosts the message writer in a modal window. ShowModal passes the dongle's SIM service to the
 * writer just before opening, so DongleService must be set first. The send command is always
 * enabled and closes the dialog with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.UI;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Windows
{
    public partial class SmsWriterWindow : SimWindow
    {
        public SmsWriterWindow()
        {
            InitializeComponent();
        }

        public override bool ShowModal()
        {
            if (DongleService != null)
            {
                Writer.SimService = DongleService.SimService;
            }
            return base.ShowModal();
        }

        private void SendSms_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void SendSms_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // SmsWindow's reply path checks this true result before it marks the original message
            // read.
            base.CloseDialog(true);
            e.Handled = true;
        }
    }
}
