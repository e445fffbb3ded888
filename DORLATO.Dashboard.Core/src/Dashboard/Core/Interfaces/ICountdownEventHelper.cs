/*
 * Countdown signalling: Signal once or by a count, and Wait with or without a timeout.
 */
using System;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ICountdownEventHelper
    {
        bool Signal();
        bool Signal(int count);
        void Wait();
        bool Wait(TimeSpan timeout);
    }
}
