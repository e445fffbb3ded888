namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Kind of image to flash. No kind is named by the code yet; Unknown is the default until one
    /// is chosen.
    /// </summary>
    public enum FlashType
    {
        Unknown = 0,
    }
}
