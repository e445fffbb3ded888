/*
 * Synchronizes a list or dictionary with a new set of values, calling optional handlers for added,
 * removed and updated elements. Update removes whatever is missing from the new values, then adds
 * or updates the rest; Merge only adds or updates. The thread-safe overloads run the same work
 * inside ExecuteLocked, and list work is wrapped in DeferRefresh when the list supports it. Every
 * path only traces a debug warning when it runs on the UI thread, then continues.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Common;
using Factory = DORLATO.DashBoard.Core.Factory;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;

namespace DORLATO.Dashboard.Core.Helpers
{
  public static class ListsHelper
  {
    /// <summary>
    /// Used for added elements and for removed ones, each handler receiving the single element.
    /// </summary>
    public delegate void NewElement<in T>(T newElement);
    /// <summary>
    /// Receives the element already stored and the matching element from the new values. The stored
    /// instance stays in the collection.
    /// </summary>
    public delegate void UpdateElement<in T>(T element, T newValue);
    
    /// <summary>
    /// Created once by the static constructor and used only for the IsInUI trace check. Assigning
    /// another manager changes that check for all callers.
    /// </summary>
    public static ITaskManager TaskManager {get; set;}
    
    static ListsHelper()
    {
      TaskManager = Factory.Instance.Helpers.CreateTaskManager();
    }

    public static void Update<T>(
      IList<T> list,
      ICollection<T> newValues,
      NewElement<T> newElementHandler = null,
      NewElement<T> removedElementHandler = null,
      UpdateElement<T> updateElement = null)
    {
      UpdateItems(list, newValues, newElementHandler, 
        removedElementHandler, updateElement);
    }
    
    public static void Merge<T>(
      IList<T> list,
      ICollection<T> newValues,
      NewElement<T> newElementHandler = null,
      NewElement<T> removedElementHandler = null,
      UpdateElement<T> updateElement = null)
    {
      MergeItems(list, newValues, newElementHandler, 
        removedElementHandler, updateElement);
    }

    public static void Update<T>(
      IThreadSafeList<T> list,
      ICollection<T> newValues,
      NewElement<T> newElementHandler = null,
      NewElement<T> removedElementHandler = null,
      UpdateElement<T> updateElement = null)
    {
      // The whole remove, add and sort sequence runs inside one ExecuteLocked call with
      // LockType.UncertainWrite. Overload resolution sends the list to the IThreadSafeList version
      // of UpdateItems, the only version that can sort.
      list.ExecuteLocked(LockType.UncertainWrite, () =>
      {
        UpdateItems(list, newValues, newElementHandler, 
          removedElementHandler, updateElement);
      });
    }
    
    public static void Merge<T>(
      IThreadSafeList<T> list,
      ICollection<T> newValues,
      NewElement<T> newElementHandler = null,
      NewElement<T> removedElementHandler = null,
      UpdateElement<T> updateElement = null)
    {
      // Goes to the IList MergeItems, so nothing is removed and no sort happens, even when the
      // list has a SortComparer.
      list.ExecuteLocked(LockType.UncertainWrite, () =>
      {
        MergeItems(list, newValues, newElementHandler, 
          removedElementHandler, updateElement);
      });
    }
    
    public static void Update<K, V>(
      IThreadSafeDictionary<K, V> dictionary,
      ICollection<KeyValuePair<K, V>> newValues,
      NewElement<V> newElementHandler = null,
      NewElement<V> removedElementHandler = null,
      UpdateElement<V> updateElement = null)
    {
      dictionary.ExecuteLocked(LockType.UncertainWrite, () =>
      {
        UpdateItems((IDictionary<K, V>)dictionary, newValues, newElementHandler, 
          removedElementHandler, updateElement);
      });
    }
    
    public static void Update<K, V>(
      IDictionary<K, V> dictionary,
      ICollection<KeyValuePair<K, V>> newValues,
      NewElement<V> newElementHandler = null,
      NewElement<V> removedElementHandler = null,
      UpdateElement<V> updateElement = null)
    {
      UpdateItems(dictionary, newValues, newElementHandler, 
        removedElementHandler, updateElement);
    }
    
    private static void UpdateItems<K, V>(
      IDictionary<K, V> dictionary,
      ICollection<KeyValuePair<K, V>> newValues,
      NewElement<V> newElementHandler = null,
      NewElement<V> removedElementHandler = null,
      UpdateElement<V> updateElement = null)
    {
      if(TaskManager.IsInUI())
      {
        TraceWriter.WriteLine(TraceWriterLevel.Debug,
          DiagnosticSwitches.UIWarning, "Update in UI layer", true);
      }

      // Remove old values
      IList<KeyValuePair<K, V>> toBeRemoved = new List<KeyValuePair<K, V>>();
      // Removals are collected first because removing from a dictionary while enumerating it
      // throws.
      foreach(var item in dictionary)
      {
        // Contains tests the whole key and value pair, so a key whose value changed counts as
        // removed. Example: with {a:1} and new values {a:2}, the removed handler gets 1 and the
        // key is dropped, then the new handler gets 2 as a fresh entry; updateElement is not
        // called.
        if(!newValues.Contains(item)) toBeRemoved.Add(item);
      }

      foreach(var item in toBeRemoved)
      {
        if(removedElementHandler != null)
          removedElementHandler(item.Value);
        dictionary.Remove(item.Key);
      }

      // Update and add new ones
      foreach(var item in newValues)
      {
        V otherItem;
        // A key repeated in the new values is added the first time and passed to updateElement
        // with the stored value the next time.
        if(!dictionary.TryGetValue(item.Key, out otherItem))
        {
          if(newElementHandler != null) newElementHandler(item.Value);
          dictionary.Add(item);
        }
        else
        {
          if(updateElement != null)
            updateElement(otherItem, item.Value);
        }
      }
    }

    private static void MergeItems<T>(
      IList<T> list,
      IEnumerable<T> newValues,
      NewElement<T> newElementHandler,
      NewElement<T> removedElementHandler,
      UpdateElement<T> updateElement)
    {
      if(TaskManager.IsInUI())
      {
        TraceWriter.WriteLine(TraceWriterLevel.Debug,
          DiagnosticSwitches.UIWarning, "Merge in UI layer", true);
      }
      
      IDisposable disposable = null;
      var deferCollection = list as IDeferCollection;
      // A null disposable is allowed in using, so lists without deferral skip the batching. Lists
      // with deferral hold their refresh until the block ends.
      if(deferCollection != null) disposable = deferCollection.DeferRefresh();
      using(disposable)
      {
        // Do not remove old elements
        AddOrUpdateElements(list, newValues, newElementHandler, updateElement);
      }
    }
    
    private static void UpdateItems<T>(
      IThreadSafeList<T> list,
      ICollection<T> newValues,
      NewElement<T> newElementHandler,
      NewElement<T> removedElementHandler,
      UpdateElement<T> updateElement)
    {
      if(TaskManager.IsInUI())
      {
        TraceWriter.WriteLine(TraceWriterLevel.Debug,
          DiagnosticSwitches.UIWarning, "Update in UI layer", true);
      }
      
      IDisposable disposable = null;
      var deferCollection = list as IDeferCollection;
      if(deferCollection != null) disposable = deferCollection.DeferRefresh();
      using(disposable)
      {
        RemoveDeadElements(list, newValues, removedElementHandler);
        AddOrUpdateElements(list, newValues, newElementHandler, updateElement);
        // Resorting happens only when the list has a comparer and an updateElement was given.
        // Elements added without an updateElement stay where Add put them.
        if(list.SortComparer != null && updateElement != null)
          list.Sort();
      }
    }

    private static void UpdateItems<T>(
      IList<T> list,
      ICollection<T> newValues,
      NewElement<T> newElementHandler,
      NewElement<T> removedElementHandler,
      UpdateElement<T> updateElement)
    {
      if(TaskManager.IsInUI())
      {
        TraceWriter.WriteLine(TraceWriterLevel.Debug,
          DiagnosticSwitches.UIWarning, "Update in UI layer", true);
      }
      
      IDisposable disposable = null;
      var deferCollection = list as IDeferCollection;
      if(deferCollection != null) disposable = deferCollection.DeferRefresh();
      using(disposable)
      {
        RemoveDeadElements(list, newValues, removedElementHandler);
        AddOrUpdateElements(list, newValues, newElementHandler, updateElement);
      }
    }

    private static void AddOrUpdateElements<T>(
      IList<T> list,
      IEnumerable<T> newValues,
      NewElement<T> newElementHandler,
      UpdateElement<T> updateElement)
    {
      // Add or update new elements
      foreach(var item in newValues)
      {
        // IndexOf relies on the element type's equality, so the match may be a different instance
        // that compares equal. A value repeated in the new values is added once, then passed to
        // updateElement with the stored copy.
        var index = list.IndexOf(item);
        if(index == -1)
        {
          if(newElementHandler != null) newElementHandler(item);
          list.Add(item);
        }
        else
        {
          if(updateElement != null)
            updateElement(list[index], item);
        }
      }
    }
    
    /// <summary>
    /// Walks from the end so RemoveAt never shifts elements not yet checked: removing index 3 of 5
    /// moves only the element at 4, which was already visited.
    /// </summary>
    private static void RemoveDeadElements<T>(
      IList<T> list,
      ICollection<T> newValues,
      NewElement<T> removedElementHandler)
    {
      // Remove old elements, from the end of the list
      for(var i = list.Count - 1; i >= 0; i--)
      {
        if(!newValues.Contains(list[i]))
        {
          if(removedElementHandler != null)
            removedElementHandler(list[i]);
          list.RemoveAt(i);
        }
      }
    }
  }
}
