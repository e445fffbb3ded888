namespace DORLATO.Dashboard.Plugins.BearerPublisher
{
    /// <summary>
    /// Defines the type of the bearer that the device is currently connected through.
    /// </summary>
    public enum BearerType
    {
        /// <summary>
        /// These integers are written to the registry, so reordering members changes the stored
        /// values.
        /// </summary>
        None = 0,
        Wifi,
        MobileLow,
        MobileHigh,
        Roaming
    }
}
