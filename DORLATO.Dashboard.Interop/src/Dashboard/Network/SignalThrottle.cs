/*
 * Detects bursts of closely spaced signals and raises an overflow event when a burst reaches a set
 * length. Each Signal call restarts a stopwatch, so the gap since the previous call decides
 * whether the count continues or starts again. Initialize clears the count, raises
 * SignalsInitialized, and restarts timing.
 */
using System;
using System.Diagnostics;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Interop
{
    internal sealed class SignalThrottle : IOverflowHandler
    {
        private Stopwatch stopwatch;

        private Int32 signalsCount;

        private Int32 maxSignalsCount;

        private TimeSpan signalInterval;

        public event EventHandler SignalsInitialized;

        public event EventHandler SignalsOverflow;

        public Int32 SignalsCount
        {
            get
            {
                return this.signalsCount;
            }
            private set
            {
                this.signalsCount = value;
            }
        }

        public Int32 MaxSignalsCount
        {
            get
            {
                return this.maxSignalsCount;
            }
            set
            {
                this.maxSignalsCount = value;
            }
        }

        public TimeSpan SignalInterval
        {
            get
            {
                return this.signalInterval;
            }
            set
            {
                this.signalInterval = value;
            }
        }

        public SignalThrottle()
        {
            this.Initialize();
        }

        public void Initialize()
        {
            this.ResetSignals();
            this.stopwatch = Stopwatch.StartNew();
        }

        public Boolean Signal()
        {
            // The gap is measured from the previous call, not from the start of the run. For
            // example, with a one-second interval, calls every 0.9 seconds keep counting forever.
            if (this.stopwatch.Elapsed > this.SignalInterval)
            {
                this.SignalsCount = 0;
            }

            this.stopwatch.Reset();
            this.stopwatch.Start();

            this.SignalsCount = this.SignalsCount + 1;

            // Equality means overflow fires once, at the exact limit, and later calls in the same
            // run return false. With MaxSignalsCount left at zero it never fires, because the
            // count is at least one here.
            if (this.SignalsCount == this.MaxSignalsCount)
            {
                if (this.SignalsOverflow != null)
                {
                    this.SignalsOverflow(this, EventArgs.Empty);
                    return true;
                }
            }

            return false;
        }

        private void ResetSignals()
        {
            this.SignalsCount = 0;

            if (this.SignalsInitialized != null)
            {
                this.SignalsInitialized(this, EventArgs.Empty);
            }
        }
    }
}
