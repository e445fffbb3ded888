namespace DORLATO.DashBoard.Core.BusinessEntities
{
    /// <summary>
    /// Represents the operator profile of the user.
    /// </summary>
    public class UserProfile
    {
        #region Public properties

        /// <summary>
        /// Gets or sets the name of the data plan.
        /// </summary>
        public string DataPlan { get; set; }

        /// <summary>
        /// Gets or sets the message associated to the current user's profile.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets a percent of percent command
        /// </summary>
        public double? Percent { get; set; }
        #endregion
    }
}
