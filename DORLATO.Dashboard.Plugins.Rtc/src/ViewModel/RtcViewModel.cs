namespace DORLATO.Dashboard.Plugins.Rtc.ViewModel
{
    /// <summary>
    /// What the RTC controls show: the dial-up service.
    /// </summary>
    public sealed class RtcViewModel
    {
        internal RtcViewModel(RtcService service)
        {
            RtcService = service;
        }

        internal RtcService RtcService { get; private set; }
    }
}
