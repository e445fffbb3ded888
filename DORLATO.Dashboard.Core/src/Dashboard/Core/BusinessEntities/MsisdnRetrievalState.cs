namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Why the phone number (MSISDN) of the SIM could or could not be retrieved. None, the
    /// default, means no refusal was reported.
    /// </summary>
    public enum MsisdnRetrievalState
    {
        None = 0,
        /// <summary>
        /// The number is not retrieved while roaming abroad.
        /// </summary>
        MsisdnNotAllowedAbroad,
        /// <summary>
        /// The SIM's operator is not known, so no retrieval method applies.
        /// </summary>
        MsisdnOperatorUnknown,
    }
}
