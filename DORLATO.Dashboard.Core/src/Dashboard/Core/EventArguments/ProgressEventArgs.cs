/*
 * Download progress event data whose percentage is derived from bytes received and the expected
 * total.
 */
using System;

namespace DORLATO.Dashboard.Core.EventArguments
{
    public class ProgressEventArgs : EventArgs
    {
        public long BytesReceived { get; set; }

        public long TotalBytesToReceive { get; set; }

        public int ProgressPercentage
        {
            // Multiplies before dividing, in long, and truncates: 1 of 3 bytes gives 33 and 512 of
            // 2048 gives 25, while a zero total yields 0 instead of dividing by zero.
            get { return TotalBytesToReceive == 0 ? 0 : (int)(100 * BytesReceived / TotalBytesToReceive); }
        }
    }
}
