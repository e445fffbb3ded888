/*
 * Makes the calling thread wait for the outcome of an action that only starts work, while other
 * threads report states (GoState) or cancel (CancelCurrentAction). Those calls and DoSyncAction
 * share their fields under one lock and one wake-up event. Each report or cancel sets the event,
 * so the waiting loop re-checks at once instead of at the next interval. Before a run, either
 * GoState must be called or GetCurrentStateAction must be set; with neither, the run can end only
 * by cancel or timeout.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Turns an action that only starts something (a connection...) into one that waits for its
    /// outcome: after the action has started successfully, the state is checked every
    /// CheckInterval, and at once when GoState reports a new one, until it is one of the succeed
    /// states (Success), an error state (Failure) or a breaking state (Cancelled), until
    /// CancelCurrentAction (Cancelled), or until the timeout (Timeout). The state is the one last
    /// reported through GoState, or else the one GetCurrentStateAction reads.
    /// </summary>
    internal sealed class SyncActionRunner<T> : IAsyncToSyncHelper<T>
    {
        /// <summary>
        /// Guards the fields below. GoState and CancelCurrentAction write them from other threads
        /// while DoSyncAction and CheckState read them.
        /// </summary>
        private readonly object syncRoot = new object();
        /// <summary>
        /// Auto-reset: each Set ends at most one wait and then clears itself, so every report or
        /// cancel causes exactly one early re-check.
        /// </summary>
        private readonly AutoResetEvent stateChanged = new AutoResetEvent(false);
        private TransitionsStates<T> currentStates;
        private bool hasReportedState;
        private T reportedState;
        private bool cancelled;

        public Function<T> GetCurrentStateAction { get; set; }

        public TransitionsStates<T> CurrentActionTransitionsStates
        {
            get { return currentStates; }
        }

        public void GoState(T state)
        {
            lock (syncRoot)
            {
                reportedState = state;
                hasReportedState = true;
            }

            // Signalled after the lock is released; the woken loop takes the lock again in
            // CheckState to read the new state.
            stateChanged.Set();
        }

        public void CancelCurrentAction()
        {
            lock (syncRoot)
            {
                cancelled = true;
            }

            stateChanged.Set();
        }

        public ActionStatus DoSyncAction(Function<ActionStatus> asyncAction, TransitionsStates<T> states, ChecksTimeout timeout)
        {
            lock (syncRoot)
            {
                currentStates = states;
                // Clearing these at the start means a cancel or report made before this run is
                // ignored. One made while asyncAction is still running does count.
                cancelled = false;
                hasReportedState = false;
            }

            // Drops a signal left over from an earlier run, so the first wait is not cut short for
            // nothing.
            stateChanged.Reset();
            try
            {
                ActionStatus started = asyncAction();
                if (started != ActionStatus.Success)
                {
                    // A start that fails, is denied or is cancelled is returned unchanged, and
                    // there is no waiting at all.
                    return started;
                }

                // The timeout is counted from the moment the start returned, not from the call of
                // DoSyncAction.
                DateTime deadline = DateTime.UtcNow + timeout.Timeout;
                while (true)
                {
                    ActionStatus? outcome = CheckState(states);
                    if (outcome.HasValue)
                    {
                        return outcome.Value;
                    }

                    TimeSpan left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                    {
                        return ActionStatus.Timeout;
                    }

                    // Waits for the shorter of the time left and the check interval. With a 30 s
                    // timeout and a 2 s interval, each wait is 2 s; when 1 s is left, the last
                    // wait is 1 s.
                    stateChanged.WaitOne(left < timeout.CheckInterval ? left : timeout.CheckInterval);
                }
            }
            finally
            {
                lock (syncRoot)
                {
                    // Runs on every exit, including exceptions, so CurrentActionTransitionsStates
                    // is null whenever no run is in progress.
                    currentStates = null;
                }
            }
        }

        private ActionStatus? CheckState(TransitionsStates<T> states)
        {
            T state;
            bool reported;
            lock (syncRoot)
            {
                // A cancel wins over any state, even a succeed state that was reported at the same
                // time.
                if (cancelled)
                {
                    return ActionStatus.Cancelled;
                }

                reported = hasReportedState;
                state = reportedState;
            }

            // After the first GoState of a run, the reported state is used for the rest of the run
            // and the reader is no longer called. The reader runs outside the lock.
            if (!reported)
            {
                Function<T> read = GetCurrentStateAction;
                if (read == null)
                {
                    // With no report and no reader there is no state to judge, so the loop keeps
                    // waiting.
                    return null;
                }

                state = read();
            }

            // A state that appears in several lists takes the first match: succeed, then error,
            // then breaking.
            if (Contains(states.SucceedStates, state))
            {
                return ActionStatus.Success;
            }

            if (Contains(states.ErrorStates, state))
            {
                return ActionStatus.Failure;
            }

            if (Contains(states.BreakingStates, state))
            {
                return ActionStatus.Cancelled;
            }

            return null;
        }

        private static bool Contains(IList<T> states, T state)
        {
            // A list that was not given matches no state.
            if (states == null)
            {
                return false;
            }

            foreach (T candidate in states)
            {
                if (EqualityComparer<T>.Default.Equals(candidate, state))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
