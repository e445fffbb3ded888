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
        UpdateNotAllowed,

        /// <summary>
        /// The server answered nothing usable (no address, or an empty answer).
        /// </summary>
        InfoNotAvailable,

        /// <summary>
        /// The answer holds nothing newer than what is installed.
        /// </summary>
        NewVersionNotAvailable,

        /// <summary>
        /// A listener refused the new version.
        /// </summary>
        Refused,

        /// <summary>
        /// The check failed with an error.
        /// </summary>
        Error,


        /// <summary>
        /// The update can be downloaded; the user has not confirmed it yet.
        /// </summary>
        Downloadable,

        /// <summary>
        /// The answer is available to the caller.
        /// </summary>
        Available,

        /// <summary>
        /// The download was cancelled.
        /// </summary>
        Cancelled,

        /// <summary>
        /// The download folders could not be prepared.
        /// </summary>
        Failed,

        /// <summary>
        /// None of the files of the update applies here.
        /// </summary>
        NotFound,

        /// <summary>
        /// The update was received and applied (the name the application updater gives Success).
        /// </summary>
        Updated = Success
    }
}
