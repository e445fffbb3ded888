using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.UI.Collections
{
	/// <summary>
	/// An observable list that bindings read on the UI thread while other threads change it: every
	/// change runs on the UI thread (at DispatcherPriority) under the lock, so the change
	/// notifications reach WPF on its own thread.
	/// </summary>
	public class ThreadSafeObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>, IThreadSafeList<T>
	{
		public ILockHelper LockHelper { get; private set; }

		public ThreadSafeObservableCollection()
		{
			LockHelper = Factory.Instance.Helpers.CreateLockHelper();
			// A zero default timeout is set on the lock helper; the calls here pass null rather
			// than a timeout of their own.
			LockHelper.DefaultTimeout = TimeSpan.Zero;
			DispatcherPriority = DispatcherPriority.Normal;
		}

		/// <summary>
		/// The priority at which changes made on other threads are run on the UI thread.
		/// </summary>
		public DispatcherPriority DispatcherPriority { get; set; }

		/// <summary>
		/// Set, it keeps the items in its order: inserts go to their ordered place.
		/// </summary>
		public IComparer<T> SortComparer { get; set; }

		public event ListChangedEventHandler ListChanged;

		IEnumerable<T> IThreadSafeEnumerable<T>.Items
		{
			get { return this; }
		}
			
		public void ForEach(Procedure<T> action)
		{
			LockHelper.RunLockedProcedure(null,
				() =>
			{
				foreach (T item in this)
					action(item);
			}
			);
		}

		public bool LoopUntil<R>(Function<T, R> predicate, R breakValue)
		{
			return LockHelper.RunLockedFunction(null,
				() =>
				{
					foreach (T item in this)
					{
						R value = predicate(item);

						// Returns true as soon as one item yields breakValue, and false for an
						// empty collection.
						if (Equals(breakValue, value))
							return true;
					}
					return false;
				}
			);
		}

		public R LoopUntilNot<R>(Function<T, R> predicate, R breakValue)
		{
			return LockHelper.RunLockedFunction(null,
				() =>
				{
					foreach (T item in this)
					{
						R value = predicate(item);

						// Returns the first value that differs from breakValue, or breakValue
						// itself when none differs or the collection is empty.
						if (!Equals(breakValue, value))
							return value;
					}
					return breakValue;
				}
			);
		}

		#region Overrides
		/// <summary>
		/// Every change goes through the lock, so the ForEach and LoopUntil methods do not see the
		/// list change while they walk it; it runs on the UI thread, which owns the bindings.
		/// </summary>
		protected override void ClearItems()
		{
			InvokeInUI(() => LockHelper.RunLockedProcedure(null, () => base.ClearItems()));
		}

		protected override void InsertItem(int index, T item)
		{
			InvokeInUI(() => LockHelper.RunLockedProcedure(null, () => base.InsertItem(GetInsertIndex(index, item), item)));
		}

		protected override void MoveItem(int oldIndex, int newIndex)
		{
			InvokeInUI(() => LockHelper.RunLockedProcedure(null, () => base.MoveItem(oldIndex, newIndex)));
		}

		protected override void RemoveItem(int index)
		{
			InvokeInUI(() => LockHelper.RunLockedProcedure(null, () => base.RemoveItem(index)));
		}

		protected override void SetItem(int index, T item)
		{
			InvokeInUI(() => LockHelper.RunLockedProcedure(null, () => base.SetItem(index, item)));
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnCollectionChanged(e);
			ListChangedEventHandler handler = ListChanged;
			if (handler != null)
				handler(this, ToListChangedEventArgs(e));
		}
		#endregion

		#region IThreadSafeList<T>
		/// <summary>
		/// Adds the items one by one, each raising its own change.
		/// </summary>
		public void AddRange(IEnumerable<T> items)
		{
			foreach (T item in items)
				Add(item);
		}

		/// <summary>
		/// Orders the items by SortComparer (equal items keep their order); without a comparer
		/// nothing changes.
		/// </summary>
		public void Sort()
		{
			InvokeInUI(() => LockHelper.RunLockedProcedure(null, SortUnlocked));
		}

		/// <summary>
		/// On the UI thread NotInUI needs no lock, as every change runs there.
		/// </summary>
		public void ExecuteSafe(LockStartegy strategy, LockType type, Procedure action)
		{
			if (strategy == LockStartegy.NotInUI && IsInUI())
				action();
			else
				ExecuteLocked(type, action);
		}

		public TResult ExecuteSafe<TResult>(LockStartegy strategy, LockType type, Function<TResult> action)
		{
			if (strategy == LockStartegy.NotInUI && IsInUI())
				return action();
			return ExecuteLocked(type, action);
		}

		/// <summary>
		/// One lock serves reads and writes.
		/// </summary>
		public void ExecuteLocked(LockType type, Procedure procedure)
		{
			LockHelper.RunLockedProcedure(null, procedure);
		}

		public TResult ExecuteLocked<TResult>(LockType type, Function<TResult> function)
		{
			return LockHelper.RunLockedFunction(null, function);
		}
		#endregion

		#region Private methods
		private static Dispatcher UIDispatcher
		{
			get { return Application.Current == null ? null : Application.Current.Dispatcher; }
		}

		/// <summary>
		/// Without an application (no UI thread) the change runs on the calling thread.
		/// </summary>
		private static bool IsInUI()
		{
			Dispatcher dispatcher = UIDispatcher;
			return dispatcher == null || dispatcher.CheckAccess();
		}

		private void InvokeInUI(Procedure procedure)
		{
			if (IsInUI())
				procedure();
			else
				UIDispatcher.Invoke(DispatcherPriority, procedure);
		}

		/// <summary>
		/// With SortComparer set, the first place whose item is not before the new one, e.g. 3
		/// goes at index 1 in [1, 3, 5]; otherwise the requested index.
		/// </summary>
		private int GetInsertIndex(int index, T item)
		{
			if (SortComparer == null)
				return index;

			for (int i = 0; i < Count; i++)
			{
				if (SortComparer.Compare(item, this[i]) <= 0)
					return i;
			}
			return Count;
		}

		private void SortUnlocked()
		{
			if (SortComparer == null)
				return;

			List<T> sorted = this.OrderBy(item => item, SortComparer).ToList();
			for (int target = 0; target < sorted.Count; target++)
			{
				int current = IndexOf(sorted[target], target);
				if (current != target)
					base.MoveItem(current, target);
			}
		}

		/// <summary>
		/// Index of the item at or after start, so equal items already placed are skipped.
		/// </summary>
		private int IndexOf(T item, int start)
		{
			EqualityComparer<T> comparer = EqualityComparer<T>.Default;
			for (int i = start; i < Count; i++)
			{
				if (comparer.Equals(this[i], item))
					return i;
			}
			return start;
		}

		private static ListChangedEventArgs ToListChangedEventArgs(NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					return new ListChangedEventArgs(ListChangedType.ItemAdded, e.NewStartingIndex);
				case NotifyCollectionChangedAction.Remove:
					return new ListChangedEventArgs(ListChangedType.ItemDeleted, e.OldStartingIndex);
				case NotifyCollectionChangedAction.Replace:
					return new ListChangedEventArgs(ListChangedType.ItemChanged, e.NewStartingIndex);
				case NotifyCollectionChangedAction.Move:
					return new ListChangedEventArgs(ListChangedType.ItemMoved, e.NewStartingIndex, e.OldStartingIndex);
				default:
					return new ListChangedEventArgs(ListChangedType.Reset, -1);
			}
		}
		#endregion
	}
}
