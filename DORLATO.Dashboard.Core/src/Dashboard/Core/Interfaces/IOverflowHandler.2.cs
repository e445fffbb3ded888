/*
 * Configured with a maximum signal count and an interval; Signal returns a bool and
 * SignalsOverflow reports an overflow.
 */
using System;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IOverflowHandler
    {
        int MaxSignalsCount { get; set; }

        TimeSpan SignalInterval { get; set; }

        event EventHandler SignalsOverflow;

        void Initialize();

        bool Signal();
    }
}
