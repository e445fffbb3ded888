/*
 * Runs groups of delegates either one after another on the calling thread or through
 * ParallelInvoker, under one error policy chosen by swallowErrors. SyncInvoke either traces each
 * failure and moves on, or gathers every failure into one MultipleExceptions that is thrown only
 * after all delegates have run. SyncForEach turns per-item actions into plain delegates for
 * SyncInvoke. The parallel methods wrap the list in a multiple-reader enumerator that their worker
 * delegate drains. MaxThreads and TaskManager are set from global settings and the factory when
 * the object is built.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Interop.Properties;
using Factory = DORLATO.DashBoard.Core.Factory;
using MultipleExceptions = DORLATO.DashBoard.Core.Exceptions.MultipleExceptions;

namespace DORLATO.Dashboard.Interop
{
	internal sealed partial class ActionsLoop : IActionsLoop
	{
		int _maxThreads;
		ITaskManager _taskManager;

		public ActionsLoop()
		{
			MaxThreads = GlobalSettings.Default.MaxThreadsInParallelLoop;
			TaskManager = Factory.Instance.Helpers.CreateTaskManager();
		}

		public int MaxThreads
		{
			get
			{
				return _maxThreads;
			}
			set
			{
				_maxThreads = value;
			}
		}

		public void SyncInvoke(IEnumerable<Procedure> actions, bool swallowErrors)
		{
			MultipleExceptions errors;

			errors = null;
			// Failures never stop the loop: every procedure runs even when earlier ones threw, so
			// with three delegates where the first and third throw, the second still runs and the
			// thrown MultipleExceptions holds two entries.
			foreach (Procedure procedure in actions) {
				try {
					procedure();
				} catch (Exception e) {
					if (swallowErrors) {
						TraceWriter.WriteException(TraceWriterLevel.Error, TraceSwitches.CategoryException, e);
						continue;
					}
					if (errors == null) {
						errors = new MultipleExceptions();
					}
					errors.Exceptions.Add(e);
				}
			}
			if (errors != null) {
				throw errors;
			}
		}

		public void SyncForEach<T>(IList<T> items, Procedure<T> action, bool swallowErrors)
		{
			int index;
			Procedure[] procedureArray;
			
			procedureArray = new Procedure[items.Count];
			for (index = 0; index < items.Count; index = index + 1) {
				// Declared inside the loop body so each anonymous delegate captures its own copy;
				// capturing index instead would leave every delegate reading the final index
				// value.
				T item;
				
				item = items[index];
				procedureArray[index] = delegate { action(item); };
			}
			SyncInvoke(procedureArray, swallowErrors);
		}

		public void ParallelInvoke(IList<Procedure> actions, bool swallowErrors)
		{
			IAtomicEnumerator<Procedure> enumerator;

			// A null or empty list does nothing, so ParallelInvoker is never called with nothing
			// to do.
			if (actions != null && actions.Count != 0) {
				enumerator = Factory.Instance.Lists.CreateMultipleReaderEnumerator(actions);
				ParallelInvoker(delegate
				{
				
					Procedure procedure;
					
					// If the same delegate runs on several threads, they all share this one
					// enumerator and each keeps taking the next procedure until TryGetNext reports
					// none left.
					while (enumerator.TryGetNext(out procedure)) {
						procedure();
					}
				
				}, actions.Count, swallowErrors);
			}
		}

		public void ParallelForEach<T>(IList<T> items, Procedure<T> action, bool swallowErrors)
		{
			if (items != null && items.Count != 0) {
				IAtomicEnumerator<T> enumerator = Factory.Instance.Lists.CreateMultipleReaderEnumerator(items);
				ParallelInvoker(delegate
				{
				
					T item;
					
					while (enumerator.TryGetNext(out item)) {
						action(item);
					}
				
				}, items.Count, swallowErrors);
			}
		}
	}
}
