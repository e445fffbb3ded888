/*
 * A queue served by a single background worker. Enqueue adds an item while holding a lock on this,
 * starts the worker through the threads helper if none is running, and signals an AutoResetEvent.
 * Each wake-up takes everything queued so far as one batch. A batch calls Action for each item, or
 * only for the newest item when ExecuteLatestOnly is set, and then calls FlushAction once. Execute
 * runs the same drain on the calling thread. Dispose signals and closes the event, which ends the
 * worker loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Interop
{
	internal class QueueWorker<T> : IQueueHandlerHelper<T>, IDisposable
	{
		readonly AutoResetEvent _signal;
		Procedure<T> _action;
		Procedure _actionFlush;
	    List<T> _queue;
		bool _isRunning;
		bool _swallowErrors;
		bool _isBackground;
		bool _executeLatestOnly;
		IThreadsHelper _threadsHelper;
		Thread _thread;

		public QueueWorker(IThreadsHelper threadsHelper)
		{
			_signal = new AutoResetEvent(false);
			Queue = new List<T>();
			SetRunAsBackground(true);
			SetThreadsHelper(threadsHelper);
		}

		public Procedure<T> Action
		{
			get
			{
				return _action;
			}
			set
			{
				_action = value;
			}
		}

		public Procedure FlushAction
		{
			get
			{
				return _actionFlush;
			}
			set
			{
				_actionFlush = value;
			}
		}

		List<T> Queue
		{
			get
			{
				return _queue;
			}
			set
			{
				_queue = value;
			}
		}

		bool IsRunning
		{
			get
			{
                return _isRunning;
			}
			set
			{
                _isRunning = value;
			}
		}

		public bool SwallowErrors
		{
			get
			{
				return _swallowErrors;
			}
			set
			{
				_swallowErrors = value;
			}
		}

		public bool GetRunAsBackground()
		{
			return _isBackground;
		}

		public void SetRunAsBackground(bool value)
		{
			_isBackground = value;
		}

		public bool ExecuteLatestOnly
		{
			get
			{
				return _executeLatestOnly;
			}
			set
			{
				_executeLatestOnly = value;
			}
		}

		protected IThreadsHelper GetThreadsHelper()
		{
			return _threadsHelper;
		}

		void SetThreadsHelper(IThreadsHelper value)
		{
			_threadsHelper = value;
		}

		protected Thread GetWorkerThread()
		{
			return _thread;
		}

		void SetWorkerThread(Thread value)
		{
			_thread = value;
		}

		/// <summary>
		/// Default apartment for the worker thread; subclasses override this to pick another one.
		/// </summary>
		protected virtual ApartmentState GetApartmentState()
		{
			return ApartmentState.MTA;
		}

		public void Enqueue(T pkt)
		{
			// EnsureWorkerStarted runs inside the lock, so two concurrent Enqueue calls cannot
			// both start a worker.
			lock (this) {
				EnsureWorkerStarted();
				Queue.Add(pkt);
			}
			// Set comes after the item is added, so a batch already running still leaves a signal
			// for this item. Several Sets made before the worker wakes merge into one wake-up,
			// which is enough because each batch takes the whole queue.
			_signal.Set();
		}

		protected void EnsureWorkerStarted()
		{
			if (GetWorkerThread() == null) {
				SetWorkerThread(GetThreadsHelper().QueueLongRunning(delegate
				{
					// The worker records itself as well, and clears the field when Run ends or
					// throws, so a later Enqueue starts a fresh worker.
					SetWorkerThread(Thread.CurrentThread);
					try {
						try {
							Run();
						} catch (Exception e) {
							TraceWriter.WriteException(TraceWriterLevel.Error, TraceSwitches.CategoryException, e);
						}
					
					} finally {
						SetWorkerThread(null);
					}
				}, GetApartmentState()));
			}
		}

		public void Execute()
		{
			ExecuteLoop();
		}

		void Run()
		{
			Thread.CurrentThread.IsBackground = GetRunAsBackground();
			// Dispose closes the handle, which ends the loop either here or through the
			// ObjectDisposedException from WaitOne.
			while (!_signal.SafeWaitHandle.IsClosed && !_signal.SafeWaitHandle.IsInvalid) {
                bool flag;
				try {
					_signal.WaitOne();
				} catch (ObjectDisposedException) {
					return;
				}
				// Background status is applied again on every wake-up, so a SetRunAsBackground
				// call takes effect at the next batch.
				flag = (GetRunAsBackground() == Thread.CurrentThread.IsBackground);
				if (!flag) {
					Thread.CurrentThread.IsBackground = GetRunAsBackground();
				}
				ExecuteLoop();
			}
		}

		void ExecuteLoop()
		{
			T[] items;
			 
			lock (this) {
				// Snapshot and clear under the lock, so Actions run without holding it and Enqueue
				// never waits on them.
				items = Queue.ToArray();
				Queue.Clear();
			}
			if (items.Length > 0) {
				// With items a, b and c queued, only c is passed to Action; a and b are dropped.
				if (ExecuteLatestOnly) {
					InvokeAction(items[items.Length - 1]);
				} else {
					foreach (T item in items) {
						InvokeAction(item);
					}
				}
				if (FlushAction != null) {
					FlushAction();
				}
			}
		}

		void InvokeAction(T item)
		{
			try {
				Action(item);
			} catch (Exception e) {
				// A rethrow leaves ExecuteLoop, so the rest of the batch and FlushAction do not
				// run. On the worker thread, Run's caller traces the error and the thread exits.
				if (!SwallowErrors) {
					throw;
				}
				TraceWriter.WriteException(TraceWriterLevel.Error, TraceSwitches.CategoryException, e);
			}
		}

		public void Dispose()
		{
			_signal.Set();
			_signal.Close();
		}
	}
}
