namespace DORLATO.Dashboard.Settings.Const
{
    using DORLATO.Dashboard.Settings.ApplicationScope;

    /// <summary>
    /// Valeurs fixes modifiables par configuration.
    /// </summary>
    public static class DevicesPaths
    {
        /// <summary>
        /// Gets the identifier of the MF626 device.
        /// </summary>
        public static readonly string MF626;

        /// <summary>
        /// Gets the identifier list of devices allowing some mobile number.
        /// </summary>
        public static readonly System.Collections.Generic.IList<string> MixedDevicesPatterns;

        /// <summary>
        /// Gets the webtrotter list.
        /// </summary>
        public static readonly System.Collections.Generic.IList<string> WebTrotter;

        static DevicesPaths()
        {
            var settings = ApplicationScope.DevicesPaths.Default;
            MF626 = settings.MF626;
            MixedDevicesPatterns = settings.MixedDevicesPatterns;
            if (settings.WebTrotter == null)
            {
                settings.WebTrotter = new DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection();
            }

            WebTrotter = settings.WebTrotter;
        }

        /// <summary>
        /// Saves any locally modified user settings that have not yet been applied to the current user settings.
        /// </summary>
        public static void Save()
        {
            ApplicationScope.DevicesPaths.Default.Save();
        }
    }
}
