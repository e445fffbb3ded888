namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// What an updating service's next refresh is subject to. None and Instant let it run
    /// (Instant: at once, without waiting for its period); Roaming and UserRights hold it back,
    /// and are what a RefreshForbidden event reports.
    /// </summary>
    public enum RefreshConstraint
    {
        /// <summary>
        /// Nothing holds the refresh back.
        /// </summary>
        None = 0,

        /// <summary>
        /// The refresh runs at once.
        /// </summary>
        Instant,

        /// <summary>
        /// The device is connected abroad; no data is spent on the refresh.
        /// </summary>
        Roaming,

        /// <summary>
        /// The refresh needs rights the user does not have.
        /// </summary>
        UserRights,
    }
}
