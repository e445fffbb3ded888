namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Radio access technology the device is registered on. Several names come from the different
    /// device plug-ins and stand for the same technology: they share one value, so a value set by
    /// one plug-in compares equal to the name another plug-in tests.
    /// </summary>
    public enum MobileAccessTechnology
    {
        /// <summary>
        /// The device reported a technology that is not known; -1 is also what a device helper
        /// gives back when it cannot read the technology.
        /// </summary>
        Unknown = -1,
        UNKNOWN = Unknown,

        /// <summary>
        /// No technology was given (for example, an operator found in a scan without one).
        /// </summary>
        None = 0,

        /// <summary>
        /// Circuit-switched data.
        /// </summary>
        CSD,
        GSM,
        GSMCompact,
        GPRS,
        EDGE,
        UMTS,
        HSPA,

        /// <summary>
        /// LTE; devices set to LTE only report it under this name.
        /// </summary>
        LteOnly,
        CDMA,

        Gprs = GPRS,
        EGPRS = EDGE,
        WCDMA = UMTS,

        /// <summary>
        /// Devices set to one technology only report it under these names.
        /// </summary>
        GsmOnly = GSM,
        UmtsOnly = UMTS,
    }
}
