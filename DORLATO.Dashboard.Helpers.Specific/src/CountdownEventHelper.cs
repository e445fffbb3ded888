/*
 * Wraps a CountdownEvent so callers block in Wait until Signal calls drop the count from its
 * initial value to zero.
 */
using System;
using System.Threading;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Helpers.Specific
{
    internal class CountdownEventHelper : ICountdownEventHelper
    {
        private readonly CountdownEvent Counter;

        public CountdownEventHelper(int initialCount)
        {
            Counter = new CountdownEvent(initialCount);
        }

        public void Wait()
        {
            Counter.Wait();
        }

        public bool Wait(TimeSpan timeout)
        {
            return Counter.Wait(timeout);
        }

        public bool Signal()
        {
            // Returns true only for the signal that brings the count to zero.
            return Counter.Signal();
        }

        public bool Signal(int count)
        {
            return Counter.Signal(count);
        }
    }
}
