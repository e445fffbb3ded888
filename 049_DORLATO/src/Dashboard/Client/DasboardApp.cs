using System;
using System.Windows;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;

using DORLATO.DashBoard.Core;
namespace DORLATO.DashBoard.Client
{
	#region Enum
	internal enum WindowMode
	{
		Normal,
		MobileDataConnectionCard,
		Full
	}
	#endregion	   

	internal class WindowStyleInfo : NotifyObject
	{
		private static WindowStyleInfo _instance;

		static WindowStyleInfo()
		{
			_instance = new WindowStyleInfo();
		}

		public static WindowStyleInfo Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// Defaults to a transparent window in Full mode; the constructor is public, so instances
		/// other than Instance can exist.
		/// </summary>
		public WindowStyleInfo()
		{
			AllowsTransparency = true;
			Mode = WindowMode.Full;
		}

		private WindowMode _mode;
		public WindowMode Mode
		{
			get { return _mode; }
			set { SetPropertyStruct("Mode", ref _mode, value); }
		}
	   
		private bool _allowsTransparency;
		public bool AllowsTransparency
		{
			get { return _allowsTransparency; }
			set { SetPropertyStruct("AllowsTransparency", ref _allowsTransparency, value); }
		}
   
		private void OnWindowStyleChanged(WindowStyle value)
		{
			// Transparency is allowed only for a window with no border style.
			AllowsTransparency = (value == WindowStyle.None);
		}
	}

	internal class ThreadSafeObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>, IThreadSafeList<T>
	{
		public ILockHelper LockHelper { get; private set; }

		public ThreadSafeObservableCollection()
		{
			LockHelper = Factory.Instance.Helpers.CreateLockHelper();
			// A zero default timeout is set on the lock helper; the calls here pass null rather
			// than a timeout of their own.
			LockHelper.DefaultTimeout = TimeSpan.Zero;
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
		/// list change while they walk it.
		/// </summary>
		protected override void ClearItems()
		{
			LockHelper.RunLockedProcedure(null, () => base.ClearItems());
		}

		protected override void InsertItem(int index, T item)
		{
			LockHelper.RunLockedProcedure(null, () => base.InsertItem(index, item));
		}

		protected override void MoveItem(int oldIndex, int newIndex)
		{
			LockHelper.RunLockedProcedure(null, () => base.MoveItem(oldIndex, newIndex));
		}

		protected override void RemoveItem(int index)
		{
			LockHelper.RunLockedProcedure(null, () => base.RemoveItem(index));
		}

		protected override void SetItem(int index, T item)
		{
			LockHelper.RunLockedProcedure(null, () => base.SetItem(index, item));
		}
		#endregion
	}
}
