using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// How long to wait for an asynchronous action to reach its state, given as a total time
    /// and the interval between two checks of the state.
    /// </summary>
    public class ChecksTimeout
    {
        public ChecksTimeout(TimeSpan timeout, TimeSpan checkInterval)
        {
            if (checkInterval <= TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException("checkInterval");
            }
            Timeout = timeout;
            CheckInterval = checkInterval;
        }

        public TimeSpan Timeout { get; private set; }

        public TimeSpan CheckInterval { get; private set; }

        /// <summary>
        /// The number of checks that fit in the timeout, for example 60 for 30 s checked every
        /// 500 ms; 0 for a timeout of zero or less.
        /// </summary>
        public int ChecksCount
        {
            get
            {
                if (Timeout <= TimeSpan.Zero)
                {
                    return 0;
                }
                return (int)(Timeout.Ticks / CheckInterval.Ticks);
            }
        }
    }
}
