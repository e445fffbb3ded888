namespace DORLATO.Dashboard.Settings.Helpers
{
    /// <summary>
    /// What is asked of the user before a setting locked by the administrator is changed.
    /// </summary>
    public enum SettingsChangesAction
    {
        /// <summary>
        /// No check: the change is allowed.
        /// </summary>
        Disabled,

        /// <summary>
        /// The user confirms the change.
        /// </summary>
        Confirmed,

        /// <summary>
        /// The user gives the administrator's password.
        /// </summary>
        Challenged,

        Challenge = Challenged,
    }
}
