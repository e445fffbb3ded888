namespace DORLATO.Dashboard.CoreUI.Helpers
{
    /// <summary>
    /// How the process draws its windows.
    /// </summary>
    public enum LocalRenderMode
    {
        /// <summary>
        /// Hardware rendering where the graphics card allows it.
        /// </summary>
        Default,

        /// <summary>
        /// Software rendering only, for graphics drivers that draw WPF badly.
        /// </summary>
        SoftwareOnly
    }
}
