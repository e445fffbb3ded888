namespace DORLATO.Dashboard.Client.Windows
{
    /// <summary>
    /// The SMS pane in its own window (the Light view's inbox and new-SMS commands).
    /// </summary>
    public partial class SmsStoreWindow : SimWindow
    {
        public SmsStoreWindow()
        {
            InitializeComponent();
        }
    }
}
