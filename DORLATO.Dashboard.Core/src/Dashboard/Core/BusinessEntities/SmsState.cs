namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Sms status
    /// </summary>
    public enum SmsState
    {
        /// <summary>
        /// Sms unread
        /// </summary>
        Unread,
        /// <summary>
        /// Sms read
        /// </summary>
        Read,
        /// <summary>
        /// Sms unsent
        /// </summary>
        Unsent,
        /// <summary>
        /// Sms sent
        /// </summary>
        Sent,
        /// <summary>
        /// Sms in Draft 
        /// </summary>
        Draft
    }
}
