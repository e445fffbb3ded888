namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Error code a flasher plug-in reports (IFlasherService.SetError passes it as an int). No code
    /// is named by the code yet; Unknown is an error without a known code.
    /// </summary>
    public enum FlashKnownError
    {
        Unknown = 0,
    }
}
