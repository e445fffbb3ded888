/*
 * Tracks a retry sequence: its state, the number of tries, the current try, a waiting time, and
 * how long the present state has lasted. Setting State goes through SetProperty with
 * OnStateChanged, which raises StateChanged and restarts the stopwatch, so Since measures from the
 * latest state change. Clear returns the state and both counters to their starting values;
 * WaitingTime is not reset by it.
 */
using DORLATO.Dashboard.Core.Common;
using System;
using System.Diagnostics;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Informations on retry&apos;s state.
    /// </summary>
    public class RetryInformations : NotifyObject
    {
        #region Private fields
        private RetryInformationsState _state;
        private int _triesCount;
        private int _currentTry;
        #endregion

        #region Public Properties
        /// <summary>
        /// Fired when <see cref="State"/> changes.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Gets or sets the state of the update.
        /// </summary>
        public RetryInformationsState State
        {
            get
            {
                return this._state;
            }

            set
            {
                this.SetProperty("State", ref this._state, value, this.OnStateChanged);
            }
        }

        /// <summary>
        /// Gets or sets the count of tries.
        /// </summary>
        public int TriesCount
        {
            get
            {
                return this._triesCount;
            }

            set
            {
                this.SetProperty("TriesCount", ref this._triesCount, value);
            }
        }

        /// <summary>
        /// Gets or sets the current try.
        /// </summary>
        public int CurrentTry
        {
            get
            {
                return this._currentTry;
            }

            set
            {
                this.SetProperty("CurrentTry", ref this._currentTry, value);
            }
        }

        /// <summary>
        /// Gets or sets the waiting time.
        /// </summary>
        public TimeSpan WaitingTime { get; set; }

        /// <summary>
        /// Gets the time since last state change.
        /// </summary>
        public TimeSpan Since
        {
            get
            {
                // Read from a stopwatch that runs from construction and restarts on each state
                // change. It is never stopped, so the value keeps growing while the state stays
                // the same.
                return this.StateStopwatcher.Elapsed;
            }
        }

        /// <summary>
        /// Gets or sets the state stopwatcher.
        /// </summary>
        private Stopwatch StateStopwatcher { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RetryInformations"/> class.
        /// </summary>
        public RetryInformations()
        {
            // The stopwatch must exist before Clear runs, because Clear sets State and the change
            // handler restarts the stopwatch.
            this.StateStopwatcher = Stopwatch.StartNew();
            this.Clear();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            this.State = RetryInformationsState.None;
            this.TriesCount = 0;
            this.CurrentTry = 0;
        }
        #endregion

        #region Private Methods
        private void OnStateChanged(RetryInformationsState state)
        {
            // Subscribers run before the restart, so a handler that reads Since still sees the
            // time spent in the previous state.
            if (null != this.StateChanged)
            {
                this.StateChanged(this, EventArgs.Empty);
            }

            // Reset followed by Start brings Since back to zero for the new state.
            this.StateStopwatcher.Reset();
            this.StateStopwatcher.Start();
        }
        #endregion
    }
}
