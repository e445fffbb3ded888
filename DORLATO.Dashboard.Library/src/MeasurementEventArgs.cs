using System;

namespace DORLATO.Dashboard.Library
{
 /// <summary>
 /// Class that carry releavant info required by progress informational consumers.
 /// </summary>
 internal sealed class MeasurementEventArgs<T0, T1> : EventArgs
 {
  /// <summary>
  /// Key of the step being timed; previousKey and previousValue hold the key and opaque key that
  /// were passed when the step was stopped.
  /// </summary>
  private T0 key;
  private T1 value;
  private T0 previousKey;
  private T1 previousValue;
  /// <summary>
  /// All keys of the batch the step belongs to, including key; the timer checks it to see whether a
  /// new key ends the running step.
  /// </summary>
  private System.Collections.Generic.IList<T0> items;
  /// <summary>
  /// Start time is taken when the instance is built, which is when Track begins a step, so it marks
  /// the start rather than the moment listeners are notified.
  /// </summary>
  private DateTime timestamp;
  /// <summary>
  /// Stays zero until the step is stopped; listeners only ever receive it after it has been filled
  /// in.
  /// </summary>
  private TimeSpan elapsed;

  /// <summary>
  /// Initializes a new instance of the MeasurementEventArgs class.
  /// </summary>
  public MeasurementEventArgs()
  {
   // DateTime.Now is local time, so durations must come from elapsed rather than from subtracting
   // timestamps across a clock change.
   SetTimestamp(DateTime.Now);
  }

  /// <summary>
  /// Gets the key.
  /// </summary>
  /// <returns>The key.</returns>
  public T0 GetKey()
  {
   return key;
  }

  /// <summary>
  /// Sets the key.
  /// </summary>
  /// <param name="newKey">The key.</param>
  public void SetKey(T0 newKey)
  {
   key = newKey;
  }

  /// <summary>
  /// Gets the opaque key.
  /// </summary>
  /// <returns>The opaque key.</returns>
  public T1 GetValue()
  {
   return value;
  }

  /// <summary>
  /// Sets the opaque key.
  /// </summary>
  /// <param name="newValue">The opaque key.</param>
  public void SetValue(T1 newValue)
  {
   value = newValue;
  }

  /// <summary>
  /// Gets the old key.
  /// </summary>
  /// <returns>The old key.</returns>
  public T0 GetPreviousKey()
  {
   return previousKey;
  }

  /// <summary>
  /// Sets the old key.
  /// </summary>
  /// <param name="newPreviousKey">The old key.</param>
  public void SetPreviousKey(T0 newPreviousKey)
  {
   previousKey = newPreviousKey;
  }

  /// <summary>
  /// Gets the old opaque key.
  /// </summary>
  /// <returns>The old opaque key.</returns>
  public T1 GetPreviousValue()
  {
   return previousValue;
  }

  /// <summary>
  /// Sets the old opaque key.
  /// </summary>
  /// <param name="newPreviousValue">The old opaque key.</param>
  public void SetPreviousValue(T1 newPreviousValue)
  {
   previousValue = newPreviousValue;
  }

  /// <summary>
  /// Gets the concerned keys.
  /// </summary>
  /// <returns>The keys.</returns>
  public System.Collections.Generic.IList<T0> GetItems()
  {
   return items;
  }

  /// <summary>
  /// Sets the concerned keys.
  /// </summary>
  /// <param name="newItems">The keys.</param>
  public void SetItems(System.Collections.Generic.IList<T0> newItems)
  {
   items = newItems;
  }

  /// <summary>
  /// Gets the update start time.
  /// </summary>
  /// <returns>The start time.</returns>
  public DateTime GetTimestamp()
  {
   return timestamp;
  }

  /// <summary>
  /// Sets the update start time.
  /// </summary>
  /// <param name="newTimestamp">The start time.</param>
  public void SetTimestamp(DateTime newTimestamp)
  {
   timestamp = newTimestamp;
  }

  /// <summary>
  /// Gets the duration.
  /// </summary>
  /// <returns>The duration.</returns>
  public TimeSpan GetElapsed()
  {
   return elapsed;
  }

  /// <summary>
  /// Sets the duration.
  /// </summary>
  /// <param name="newElapsed">The duration.</param>
  public void SetElapsed(TimeSpan newElapsed)
  {
   elapsed = newElapsed;
  }
 }
}
