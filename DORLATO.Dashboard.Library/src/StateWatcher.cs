/*
 * Generic watcher that raises TimeoutOccured when a state stays current longer than the timeout
 * registered for it. GoState first signals the existing gate, which ends any pending wait. If the
 * new state has a registered timeout, a background wait then starts on a fresh unsignalled gate.
 * If that wait runs out before a later change signals the gate, the event fires with the watched
 * state. SetTaskManager must be called before any state with a timeout is entered.
 */
using System.Collections.Generic;
using System.Text;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using System.Threading;
using System;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Library;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Library
{
    internal class StateWatcher<TState> : NotifyObject, IStatesWatcherService<TState>
    {
        private TState m_currentState;

        public StateWatcher()
        {
            Timeouts = new Dictionary<TState, TimeSpan>();
            // Starts signalled so that the first state change has no earlier watch to release.
            Gate = new ManualResetEvent(true);
        }

        public ITaskManager TaskManager { get; private set; }

        public void SetTaskManager(ITaskManager taskManager)
        {
            TaskManager = taskManager;
        }

        protected IDictionary<TState, TimeSpan> Timeouts { get; private set; }
        protected ManualResetEvent Gate { get; private set; }

        protected TState CurrentState { get { return m_currentState; } }

        protected void ChangeState(TState state)
        {
            this.SetProperty(StringResolver.GetString(-940362232), ref m_currentState, state, OnCurrentStateChanged);
        }

        public event EventHandler<ElementEventArgs<TState>> TimeoutOccured;

        public virtual void Initialize()
        {
            Timeouts.Clear();
        }

        public void Register(TState state, TimeSpan timeout)
        {
            // Registering the same state again replaces its timeout; waits already running keep
            // the value they captured.
            Timeouts[state] = timeout;

            // Also ends whatever watch is currently pending on the gate.
            Gate.Set();
        }

        public void GoState(TState state)
        {
            ChangeState(state);
        }

        #region private methods

        /// <summary>
        /// Set comes first so that leaving a state releases the previous watch before its timeout
        /// ends. A new unsignalled gate is created only if the new state has a timeout, which
        /// starts a new background wait on that gate.
        /// </summary>
        private void OnCurrentStateChanged(TState state)
        {
            Gate.Set();
            TimeSpan timeout;
            if (Timeouts.TryGetValue(state, out timeout))
            {
                // The background wait keeps its own reference to this gate, so it still ends when
                // a later change signals it, even after Gate points elsewhere.
                var gate = new ManualResetEvent(false);
                Gate = gate;
                TaskManager.ExecuteBackground(delegate
                {
                    ExecuteWatch(state, timeout, gate);
                });
            }
        }

        private void ExecuteWatch(TState state, TimeSpan timeout, WaitHandle gate)
        {
            // WaitOne returns false only when the timeout passes unsignalled. With Searching at 30
            // s, a change after 10 s sets the gate and nothing fires; staying 30 s fires the event
            // on the background thread.
            if (!gate.WaitOne(timeout, false))
            {
                if (TimeoutOccured != null)
                {
                    TimeoutOccured.Invoke(this, new ElementEventArgs<TState>(state));
                }
            }
        }

        #endregion private methods
    }
}
