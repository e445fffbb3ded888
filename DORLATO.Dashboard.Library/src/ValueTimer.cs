using System;
using System.Diagnostics;

namespace DORLATO.Dashboard.Library
{
 /// <summary>
 /// Progress timer typed with two types, one for a key, another for an opaque key.
 /// </summary>
 internal sealed class ValueTimer<T0, T1>
  where T0 : struct
 {
  /// <summary>
  /// Listeners are combined and removed with compare-and-swap, so handlers can be added or removed
  /// from any thread without a lock.
  /// </summary>
  private EventHandler<MeasurementEventArgs<T0, T1>> progress;
  private Stopwatch stopWatch;
  private MeasurementEventArgs<T0, T1> current;
  /// <summary>
  /// Never assigned in the shown code, so it stays null and the stop inside the batch branch of
  /// Track does not run.
  /// </summary>
  private T0? pending;
  /// <summary>
  /// Holds the key from the most recent Track call, whether or not that call started a new timed
  /// step.
  /// </summary>
  private T0 lastKey;

  /// <summary>
  /// Initializes a new instance of the ValueTimer class.
  /// </summary>
  public ValueTimer() {
   SetStopwatch(new Stopwatch());
  }

  /// <summary>
  /// Gets the stop watch.
  /// </summary>
  /// <returns>The stop watch.</returns>
  protected Stopwatch GetStopwatch()
  {
   return stopWatch;
  }

  private void SetStopwatch(Stopwatch value)
  {
   stopWatch = value;
  }

  /// <summary>
  /// Gets the progress arguments.
  /// </summary>
  /// <returns>The progress arguments.</returns>
  protected MeasurementEventArgs<T0, T1> GetCurrent()
  {
   return current;
  }

  private void SetCurrent(MeasurementEventArgs<T0, T1> value)
  {
   current = value;
  }

  /// <summary>
  /// Gets the current key.
  /// </summary>
  /// <returns>The current key.</returns>
  protected T0? GetPending()
  {
   return pending;
  }

  /// <summary>
  /// Gets the old key.
  /// </summary>
  /// <returns>The old key.</returns>
  public T0 GetLastKey()
  {
   return lastKey;
  }

  private void SetLastKey(T0 value)
  {
   lastKey = value;
  }

  /// <summary>
  /// Adds a listener.
  /// </summary>
  /// <param name="listener">Listener to add.</param>
  public void AddElapsedHandler(EventHandler<MeasurementEventArgs<T0, T1>> listener)
  {
   // Retry loop: if another thread changed the delegate between the read and the swap,
   // CompareExchange returns the other value and the combine is redone against it.
   EventHandler<MeasurementEventArgs<T0, T1>> handler = progress;
   EventHandler<MeasurementEventArgs<T0, T1>> updated;
   do
   {
    updated = handler;
    EventHandler<MeasurementEventArgs<T0, T1>> composed = (EventHandler<MeasurementEventArgs<T0, T1>>)Delegate.Combine(updated, listener);
    handler = System.Threading.Interlocked.CompareExchange(ref progress, composed, updated);
   } while (!(ReferenceEquals(handler, updated)));
  }

  /// <summary>
  /// Removes a listener.
  /// </summary>
  /// <param name="listener">Listener to remove.</param>
  public void RemoveElapsedHandler(EventHandler<MeasurementEventArgs<T0, T1>> listener)
  {
   EventHandler<MeasurementEventArgs<T0, T1>> handler = progress;
   EventHandler<MeasurementEventArgs<T0, T1>> updated;
   do
   {
    updated = handler;
    EventHandler<MeasurementEventArgs<T0, T1>> composed = (EventHandler<MeasurementEventArgs<T0, T1>>)Delegate.Remove(updated, listener);
    handler = System.Threading.Interlocked.CompareExchange(ref progress, composed, updated);
   } while (!(ReferenceEquals(handler, updated)));
  }

  #region members

  /// <summary>
  /// Prepares to start update of one key.
  /// </summary>
  /// <param name="key">Key.</param>
  /// <param name="opaqueKey">Opaque key associated with 'key'.</param>
  /// <param name="keys">Set of all keys to be updated (inclusive 'key').</param>
  public void Track(T0 key, T1 opaqueKey, T0[] keys)
  {
   // A key that belongs to the running batch ends the running step, and listeners receive the
   // elapsed time along with this key as the previous key.
   if (GetCurrent() != null && GetCurrent().GetItems() != null && GetCurrent().GetItems().Contains(key))
   {
    StopProgress(key, opaqueKey);
   }
   // A null or empty key list starts no new step; only lastKey is updated.
   if (keys != null && keys.Length > 0)
   {
    if (GetPending().HasValue)
    {
     StopProgress(key, opaqueKey);
    }
    MeasurementEventArgs<T0, T1> progressArgs = new MeasurementEventArgs<T0, T1>();
    progressArgs.SetItems(keys);
    progressArgs.SetKey(key);
    progressArgs.SetValue(opaqueKey);
    SetCurrent(progressArgs);
    // Reset before Start so the new step's duration does not include time from the previous step.
    GetStopwatch().Reset();
    GetStopwatch().Start();
   }
   SetLastKey(key);
  }

  /// <summary>
  /// Stops updates.
  /// </summary>
  private void StopProgress(T0 key, T1 opaqueKey)
  { 
   // Does nothing when no step is running, so a second stop raises no second event.
   if (GetCurrent() != null)
   {
    GetStopwatch().Stop();
    GetCurrent().SetElapsed(GetStopwatch().Elapsed);
    GetCurrent().SetPreviousKey(key);
    GetCurrent().SetPreviousValue(opaqueKey);
    // Reads the field once for the null test and again for the call, so a listener removed on
    // another thread in between could leave it null at the call.
    if (progress != null)
    {
     progress(this, GetCurrent());
    }
    // Clearing current ensures that each step is reported at most once.
    SetCurrent(null);
   }
  }
  #endregion
 }
}
