/*
 * A window that, before it is shown modally, gives its Writer the SIM service of the 3G
 * connection. Running the send-SMS command closes the window with a positive result.
 */
using System.Windows;
using System.Windows.Input;
using DORLATO.DashBoard.Client.BEViewers;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Interaction logic for SmsWriterWindow.xaml
    /// </summary>
    public partial class SmsWriterWindow
    {
        public override bool ShowModal()
        {
            if (Connection3GService != null)
            {
                // The SIM service is copied only when a connection exists; otherwise Writer keeps
                // whatever service it already had.
                Writer.SimService = Connection3GService.SimService;
            }

            return base.ShowModal();
        }

        public SmsWriterWindow()
        {
            InitializeComponent();
        }

        private void SendSms_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is always enabled, whether or not a SIM service was given.
            e.CanExecute = true;
            e.Handled = true;
        }

        private void SendSms_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // This is set before Close so the positive result is in place when the window closes.
            ModalResult = true;
            Close();
            e.Handled = true;
        }
    }
}
