using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.EventArguments
{
    /// <summary>
    /// Counts of unread, imported and updated messages carried with a notification, and the
    /// messages themselves keyed by the storage container they were read from.
    /// </summary>
    public class SmsNotificationEventArgs : EventArgs
    {
        public SmsNotificationEventArgs()
        {
            SmsDictionary = new Dictionary<SmsContainer, Sms>();
        }

        public int Unread { get; set; }

        public int Imported { get; set; }

        public int Updated { get; set; }

        public IDictionary<SmsContainer, Sms> SmsDictionary { get; private set; }
    }
}
