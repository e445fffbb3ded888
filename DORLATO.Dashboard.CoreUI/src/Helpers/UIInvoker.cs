/*
 * Runs delegates on a WPF dispatcher thread from any thread, either synchronously or by queuing
 * them. The public Invoke overloads call the delegate directly when there is no dispatcher or the
 * caller already owns it. Otherwise PauseTimeoutsAndInvoke pauses the current thread's timeout
 * contexts through the shared TimeoutMethodHelper, and Dispatch skips the call with a trace line
 * once dispatcher shutdown has begun. The private Invoke and BeginInvoke overloads map an argument
 * array onto the Dispatcher overloads. UIDispatcher and TimeoutMethodHelper are process-wide
 * static state that callers assign; while UIDispatcher is null the InvokeInApp methods run inline
 * on the calling thread.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.CoreUI.Helpers
{
	public static class UIInvoker
	{
		public static Dispatcher UIDispatcher { get; set; }

		public static ITimeoutMethodHelper TimeoutMethodHelper { get; set; }

		/// <summary>
		/// True only when UIDispatcher is set and the calling thread is its thread.
		/// </summary>
		public static bool IsInAppUI()
		{
			return UIDispatcher != null && UIDispatcher.CheckAccess();
		}

		/// <summary>
		/// False before UIDispatcher is assigned, and from the moment dispatcher shutdown starts.
		/// </summary>
		public static bool IsAppReady()
		{
			return UIDispatcher != null && !UIDispatcher.HasShutdownStarted && !UIDispatcher.HasShutdownFinished;
		}

		public static void InvokeInApp(Procedure procedure)
		{
			Invoke(DispatcherPriority.Normal, UIDispatcher, procedure);
		}

		public static void InvokeInApp<T>(Procedure<T> procedure, T argument)
		{
			Invoke(DispatcherPriority.Normal, UIDispatcher, procedure, argument);
		}

		/// <summary>
		/// The isExecuted flag is discarded, so a call skipped during shutdown returns
		/// default(TResult) with no other signal.
		/// </summary>
		public static TResult InvokeInApp<TResult>(Function<TResult> function)
		{
			bool isExecuted;
			return Invoke(DispatcherPriority.Normal, UIDispatcher, function, out isExecuted);
		}

		/// <summary>
		/// isExecuted is false only when Dispatch declined because shutdown had started; the result
		/// is then default(TResult), for example 0 for int, rather than a cast of the null result.
		/// </summary>
		public static TResult Invoke<TResult>(DispatcherPriority priority, Dispatcher dispatcher, Function<TResult> function, out bool isExecuted)
		{
			if (dispatcher == null || dispatcher.CheckAccess())
			{
				isExecuted = true;
				return function();
			}

			object result = PauseTimeoutsAndInvoke(priority, dispatcher, out isExecuted, function);
			if (isExecuted)
			{
				return (TResult)result;
			}

			return default(TResult);
		}

		/// <summary>
		/// Returns false when the call was skipped because dispatcher shutdown had begun.
		/// </summary>
		public static bool Invoke(DispatcherPriority priority, Dispatcher dispatcher, Procedure procedure)
		{
			if (dispatcher == null || dispatcher.CheckAccess())
			{
				procedure();
				return true;
			}

			bool result;
			PauseTimeoutsAndInvoke(priority, dispatcher, out result, procedure);
			return result;
		}

		public static bool Invoke<T>(
			DispatcherPriority priority,
			Dispatcher dispatcher,
			Procedure<T> procedure,
			T argument)
		{
			if (dispatcher == null || dispatcher.CheckAccess())
			{
				procedure.Invoke(argument);
				return true;
			}

			bool result;
			PauseTimeoutsAndInvoke(priority, dispatcher, out result, procedure, argument);
			return result;
		}


		/// <summary>
		/// The calling thread blocks while the dispatcher runs the delegate, so its timeout
		/// contexts are paused for that wait; the finally block resumes them even when the
		/// dispatched delegate throws.
		/// </summary>
		private static object PauseTimeoutsAndInvoke(
			DispatcherPriority priority,
			Dispatcher dispatcher,
			out bool isExecuted,
			Delegate method,
			params object[] args)
		{
			try
			{
				if (TimeoutMethodHelper != null)
				{
					TimeoutMethodHelper.PauseCurrentThreadTimeoutsContexts();
				}

				return Dispatch(priority, dispatcher, out isExecuted, method, args);
			}
			finally
			{
				if (TimeoutMethodHelper != null)
				{
					TimeoutMethodHelper.ResumeCurrentThreadTimeoutsContexts();
				}
			}
		}

		/// <summary>
		/// dispatcher must be non-null, since HasShutdownStarted is read first; the call is
		/// synchronous and returns the delegate's result.
		/// </summary>
		public static object Dispatch(
			DispatcherPriority priority,
			Dispatcher dispatcher,
			out bool isExecuted,
			Delegate method,
			params object[] args)
		{
			if (dispatcher.HasShutdownStarted)
			{
				TraceWriter.WriteFormattedLine(
					TraceWriterLevel.Error,
					DiagnosticSwitches.Exceptions,
					"Dispatch cancelled for {0}",
					method.Method);
				isExecuted = false;
				return null;
			}

			object result = Invoke(priority, dispatcher, method, args);
			isExecuted = true;
			return result;
		}

		/// <summary>
		/// Returns null instead of an operation when shutdown has begun, so callers must check
		/// before waiting on or hooking the result.
		/// </summary>
		public static DispatcherOperation BeginDispatch(DispatcherPriority priority, Dispatcher dispatcher,
			Delegate method, params object[] args)
		{
			if (dispatcher.HasShutdownStarted)
			{
				TraceWriter.WriteFormattedLine(
					TraceWriterLevel.Error,
					DiagnosticSwitches.Exceptions,
					"BeginDispatch cancelled for {0}",
					method.Method);
				return null;
			}

			return BeginInvoke(priority, dispatcher, method, args);
		}

		/// <summary>
		/// Queues action at Background priority and returns without waiting, so it runs after
		/// pending higher-priority work such as layout and input.
		/// </summary>
		public static void Defer(Procedure action, Dispatcher dispatcher)
		{
			dispatcher.BeginInvoke(DispatcherPriority.Background, action);
		}

		/// <summary>
		/// Dispatcher.Invoke takes the first argument separately from a params array of the rest,
		/// so args {a, b, c} become Invoke(priority, method, a, {b, c}); a null or empty array uses
		/// the no-argument overload.
		/// </summary>
		private static object Invoke(
			DispatcherPriority priority,
			Dispatcher dispatcher,
			Delegate method,
			object[] args)
		{
			if (args == null || args.Length == 0)
			{
				return dispatcher.Invoke(priority, method);
			}

			if (args.Length == 1)
			{
				return dispatcher.Invoke(priority, method, args[0]);
			}

			object[] rest = new object[args.Length - 1];
			Array.Copy(args, 1, rest, 0, rest.Length);
			return dispatcher.Invoke(priority, method, args[0], rest);
		}

		/// <summary>
		/// Uses the same argument splitting as Invoke, but queues the delegate and returns its
		/// DispatcherOperation.
		/// </summary>
		private static DispatcherOperation BeginInvoke(
			DispatcherPriority priority,
			Dispatcher dispatcher,
			Delegate method,
			object[] args)
		{
			if (args == null || args.Length == 0)
			{
				return dispatcher.BeginInvoke(priority, method);
			}

			if (args.Length == 1)
			{
				return dispatcher.BeginInvoke(priority, method, args[0]);
			}

			object[] rest = new object[args.Length - 1];
			Array.Copy(args, 1, rest, 0, rest.Length);
			return dispatcher.BeginInvoke(priority, method, args[0], rest);
		}
	}
}
