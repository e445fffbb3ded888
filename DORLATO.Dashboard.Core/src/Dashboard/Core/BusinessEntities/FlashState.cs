namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Steps of a phone flash, in order, as reported by the flasher plug-in; each has its message
    /// in the FlasherMessages resources. Pending, the default, is the state of a new FlashInfo.
    /// </summary>
    public enum FlashState
    {
        Pending = 0,
        Lookup,
        Start,
        Progress,
        SuccessfulEnd,
        OperationFailed,
    }
}
