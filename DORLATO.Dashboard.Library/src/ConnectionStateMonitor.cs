/*
 * Polls a state provider on a timer until the current connection state falls into a success or
 * error set, or until a countdown of retries runs out. Start turns the timeout into a tick count,
 * stores the transitions and stop signal, and fires the timer at once. Each tick pauses the timer,
 * checks the state, and then either counts down and re-arms or clears the transitions and stop
 * signal. Replacing the stop signal sets the previous handle, which releases whoever waits on it.
 * The retry interval and state provider must be set before Start.
 */
namespace DORLATO.Dashboard.Library
{
  using DORLATO.Dashboard.Core;
  using DORLATO.Dashboard.Core.BusinessEntities;
  using DORLATO.Dashboard.Core.Common;
  using System;
  using System.Collections.Generic;
  using System.Threading;

  internal sealed class ConnectionStateMonitor
  {
    private readonly VolatileCounter volatileCounter;
    private readonly Timer timer;
    /// <summary>
    /// Volatile because the timer callback reads it on a thread-pool thread while Start and Stop
    /// replace it from the caller's thread.
    /// </summary>
    private volatile EventWaitHandle? eventWaitHandle;
    private volatile TransitionsStates<ConnectionState>? transitionsStates;
    private Function<ConnectionState>? state;
    private TimeSpan timeout;

    public ConnectionStateMonitor()
    {
      volatileCounter = new VolatileCounter();
      timer = new Timer(OnTimeout);
    }

    public Function<ConnectionState>? GetStateProvider()
    {
      return state;
    }

    public void SetStateProvider(Function<ConnectionState>? value)
    {
      state = value;
    }

    public TransitionsStates<ConnectionState>? GetTransitions()
    {
      return transitionsStates;
    }

    private void SetTransitions(TransitionsStates<ConnectionState>? value)
    {
      transitionsStates = value;
    }

    public TimeSpan GetRetryInterval()
    {
      return timeout;
    }

    public void SetRetryInterval(TimeSpan value)
    {
      timeout = value;
    }

    public EventWaitHandle? GetStopSignal()
    {
      return eventWaitHandle;
    }

    private void SetStopSignal(EventWaitHandle? value)
    {
      ReplaceStopSignal(value);
    }

    public void Start(TransitionsStates<ConnectionState> transitionsStates, TimeSpan timeout, EventWaitHandle? waitHandle)
    {
      const TraceWriterLevel traceLevel = TraceWriterLevel.Information;
      var traceSwitch = DiagnosticSwitches.DiagnosticSwitch18;
      var message = StringResolver.GetString(-940371399);
      TraceWriter.WriteFormattedLine(traceLevel, traceSwitch, message, transitionsStates.InitialState, timeout);

      // Number of retries allowed: a 10 s timeout with a 500 ms retry interval gives 20; the
      // counter is read before it is decremented, so states are checked at 20 down to 0, and the
      // tick that sees -1 reports Timeout.
      var count = (int)(timeout.TotalMilliseconds / GetRetryInterval().TotalMilliseconds);

      volatileCounter.Exchange(count);

      SetTransitions(transitionsStates);
      SetStopSignal(waitHandle);

      // Due time zero runs the first check immediately, then the check repeats every retry
      // interval.
      timer.Change(TimeSpan.Zero, GetRetryInterval());
    }

    public void Stop()
    {
      // The timer is left running here; its next tick finds no transitions and ends the cycle.
      SetTransitions(null);
      SetStopSignal(null);

      var message = StringResolver.GetString(-940371369);
      TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.DiagnosticSwitch18, message);
    }

    public bool IsIdle()
    {
      return GetTransitions() == null;
    }

    private void ReplaceStopSignal(EventWaitHandle? value)
    {
      // Setting the old handle releases waiters whether the monitor was stopped, finished, or
      // restarted with a new handle.
      if (eventWaitHandle != null)
      {
        eventWaitHandle.Set();
      }

      eventWaitHandle = value;
    }

    private void OnTimeout(object? state)
    {
      // Paused first so a slow check cannot overlap the next tick.
      timer.Change(Timeout.Infinite, Timeout.Infinite);

      var action = StateChanged(GetTransitions(), volatileCounter.Value);
      // True means the outcome is still undecided, so one retry is used and the timer re-armed;
      // false means the outcome is final or the monitor was stopped.
      if (action)
      {
        volatileCounter.Decrement();

        timer.Change(GetRetryInterval(), GetRetryInterval());
      }
      else
      {
        SetTransitions(null);
        SetStopSignal(null);
      }
    }

    private bool StateChanged(TransitionsStates<ConnectionState>? transitionsStates, int currentTimeout)
    {
      if (transitionsStates == null)
      {
        return false;
      }

      ActionStatus status;
      // A counter below zero means every retry has been used.
      if (currentTimeout < 0)
      {
        status = ActionStatus.Timeout;
      }
      else
      {
        status = GetStatus(transitionsStates);
      }

      // Unknown keeps polling, while Succeeded, Error and Timeout are traced and end it.
      if (status == ActionStatus.Unknown)
      {
        return true;
      }

      const TraceWriterLevel traceLevel = TraceWriterLevel.Information;
      var traceSwitch = DiagnosticSwitches.DiagnosticSwitch18;
      var message = StringResolver.GetString(-940371342);
      TraceWriter.WriteFormattedLine(traceLevel, traceSwitch, message, status);

      return false;
    }

    private bool Contains(IList<ConnectionState>? connectionStates)
    {
      if (connectionStates == null)
      {
        return false;
      }

      var currentState = GetStateProvider().Invoke();

      return connectionStates.Contains(currentState);
    }

    private ActionStatus GetStatus(TransitionsStates<ConnectionState> transitionsStates)
    {
      // With neither success nor error states, every check is Unknown, so polling ends only by
      // timeout or Stop.
      if (transitionsStates.SucceedStates == null &&
        transitionsStates.ErrorStates == null)
      {
        return ActionStatus.Unknown;
      }

      var currentState = GetStateProvider().Invoke();

      if (transitionsStates.SucceedStates.Contains(currentState))
      {
        return ActionStatus.Succeeded;
      }

      if (transitionsStates.ErrorStates.Contains(currentState))
      {
        return ActionStatus.Error;
      }

      return ActionStatus.Unknown;
    }
  }
}
