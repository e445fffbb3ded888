namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// The access technology the user asks the device to use. Names used by the different device
    /// plug-ins for one choice share its value. Automatic is 0, the value settings fall back to
    /// when a stored choice is not allowed.
    /// </summary>
    public enum MobileAccessTechnologyChoice
    {
        /// <summary>
        /// The device picks the best technology it finds.
        /// </summary>
        Automatic = 0,
        Best = Automatic,

        /// <summary>
        /// Every technology is allowed, none preferred.
        /// </summary>
        All = 1,

        GsmOnly = 2,
        Gsm = GsmOnly,
        GSM = GsmOnly,

        /// <summary>
        /// 2G with EDGE.
        /// </summary>
        EGprs = 3,

        UmtsOnly = 4,
        Wcdma = UmtsOnly,
        UMTS = UmtsOnly,

        /// <summary>
        /// 3G with HSPA.
        /// </summary>
        HighSpeed = 5,

        /// <summary>
        /// 2G or 3G, no LTE.
        /// </summary>
        UmtsGsmOnly = 6,

        LteOnly = 7,
    }
}
