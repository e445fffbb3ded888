using DORLATO.Dashboard.Plugins.Rtc.ViewModel;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Plugins.Rtc.Controls
{
    /// <summary>
    /// Base of the RTC controls: the view model is their data context.
    /// </summary>
    public class RtcControl : TSUserControl
    {
        public RtcViewModel RtcViewModel
        {
            get { return DataContext as RtcViewModel; }
            set { DataContext = value; }
        }
    }
}
