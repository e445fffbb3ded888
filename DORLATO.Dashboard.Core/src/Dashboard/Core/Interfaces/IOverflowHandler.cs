namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;

    /// <summary>
    /// Counts signals and raises SignalsOverflow when MaxSignalsCount is exceeded inside
    /// SignalInterval. For example, 5 with 10 s allows five signals in ten seconds.
    /// </summary>
    public interface IOverflowHandler
    {
        /// <summary>
        /// Gets the current signal count.
        /// </summary>
        int SignalsCount { get; }

        /// <summary>
        /// Gets or sets the maximal signal count that was defined when the overflow handler was created.
        /// </summary>
        int MaxSignalsCount { get; set; }

        /// <summary>
        /// Gets or sets the time interval during which no overflow will occur.
        /// </summary>
        /// <remarks>
        /// A positive value means the limit property indicates a maximal number of occurrences during this interval.
        /// A negative value means the limit property indicates a minimal duration between two occurrences.
        /// If the interval is 0 or Infinite, then the limit is a maximal number of occurrences.
        /// </remarks>
        TimeSpan SignalInterval { get; set; }

        /// <summary>
        /// A handler must be connected to the SignalsInitialized event of the ThreadUtils.OverflowHandler in order to be called when the signals are initialized
        /// </summary>
        event EventHandler SignalsInitialized;

        /// <summary>
        /// A handler must be connected to the SignalsOverflow event of the ThreadUtils.OverflowHandler in order to be called when a signal overflow occurs
        /// </summary>
        event EventHandler SignalsOverflow;
        
        /// <summary>
        /// Resets the count and raises SignalsInitialized.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Signals the occurrence of something.
        /// </summary>
        /// <returns>true if this occurrence does not trigger an overflow and can be processed, otherwise false.</returns>
        bool Signal();
    }
}
