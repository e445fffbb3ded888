/*
 * Keeps one combined event handler per string key, with additions and removals run through a lock
 * helper so concurrent subscribers do not lose each other's changes. Adding appends to the key's
 * invocation list, and removing takes one handler out and deletes the key once none remain. For
 * example, adding h1 then h2 under "x" stores h1+h2; removing h1 leaves h2, and removing h2
 * removes "x".
 */
namespace DORLATO.Dashboard.Library
{
  using DORLATO.Dashboard.Core.Common;
  using DORLATO.Dashboard.Core.Interfaces;
  using System;
  using System.Collections.Generic;

  internal sealed class LockedEventDictionary<T0> : Dictionary<string, EventHandler<T0>>
    where T0 : EventArgs
  {
    private ILockHelper? lockHelper;

    public LockedEventDictionary()
    {
      SetLockHelper(DORLATO.DashBoard.Core.Factory.Instance.Helpers.CreateLockHelper());
    }

    protected ILockHelper? GetLockHelper()
    {
      return lockHelper;
    }

    private void SetLockHelper(ILockHelper value)
    {
      lockHelper = value;
    }

    public void AddHandler(string text, EventHandler<T0> handler)
    {
      GetLockHelper().RunLockedProcedure(null, () =>
      {
        AddEntry(text, handler);
      });
    }

    public void RemoveHandler(string text, EventHandler<T0> handler)
    {
      GetLockHelper().RunLockedProcedure(null, () =>
      {
        RemoveEntry(text, handler);
      });
    }

    private void AddEntry(string text, EventHandler<T0> entry)
    {
      if (TryGetValue(text, out var handler))
      {
        entry = handler + entry;
      }

      this[text] = entry;
    }

    private void RemoveEntry(string text, EventHandler<T0> entry)
    {
      if (TryGetValue(text, out var handler))
      {
        // Delegate.Remove drops the last matching occurrence and returns null when nothing
        // remains.
        var actions = (EventHandler<T0>?)Delegate.Remove(handler, entry);
        if (actions != null)
        {
          this[text] = actions;
        }
        else
        {
          Remove(text);
        }
      }
    }
  }
}
