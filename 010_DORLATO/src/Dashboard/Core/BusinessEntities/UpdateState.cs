namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// None is the default value 0, distinct from NoUpdate.
    /// </summary>
    public enum UpdateState
    {
        None,
        NoUpdate,
        InProgress,
        VerificationFailed,
        Success,
        Canceled,
        DownloadFail,
        ErrorThrown,
        UpdateNotAllowed
    }
}
