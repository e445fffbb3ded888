using System;

namespace DORLATO.DashBoard.Core.EventArguments
{
    /// <summary>
    /// Counts of unread and imported messages carried with a notification.
    /// </summary>
    public class SmsNotificationEventArgs : EventArgs
    {
        public int Unread { get; set; }

        public int Imported { get; set; }
    }
}
