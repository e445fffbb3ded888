namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// What the flasher service can give a plug-in: FlashInfo when the flasher window is open and
    /// holds flash information, Closed once the window was closed, NotOpen before it was opened.
    /// </summary>
    public enum FlashHandlerState
    {
        NotOpen = 0,
        FlashInfo,
        Closed,
    }
}
