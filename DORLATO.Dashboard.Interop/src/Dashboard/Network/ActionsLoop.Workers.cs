using System;
using System.Collections.Generic;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using MultipleExceptions = DORLATO.DashBoard.Core.Exceptions.MultipleExceptions;

namespace DORLATO.Dashboard.Interop
{
	internal sealed partial class ActionsLoop
	{
		public ITaskManager TaskManager
		{
			get
			{
				return _taskManager;
			}
			set
			{
				_taskManager = value;
			}
		}

		/// <summary>
		/// Runs the worker on up to MaxThreads threads at once (never more than count, at least
		/// one), the calling thread being one of them, and returns when all are done. A worker
		/// that throws is started again, so the others' shared work goes on; the failures are then
		/// traced (swallowErrors) or thrown together.
		/// </summary>
		private void ParallelInvoker(Procedure worker, int count, bool swallowErrors)
		{
			int workers = Math.Max(1, Math.Min(MaxThreads, count));
			List<Exception> failures = new List<Exception>();
			using (CountdownEvent done = new CountdownEvent(workers))
			{
				Procedure run = delegate
				{
					try
					{
						while (true)
						{
							try
							{
								worker();
								break;
							}
							catch (Exception e)
							{
								lock (failures)
								{
									failures.Add(e);
								}
							}
						}
					}
					finally
					{
						done.Signal();
					}
				};

				for (int index = 1; index < workers; index++)
				{
					// A task manager that does not take the job leaves it to the calling thread.
					if (TaskManager == null || !TaskManager.ExecuteBackground(run))
					{
						run();
					}
				}

				run();
				done.Wait();
			}

			if (failures.Count == 0)
			{
				return;
			}

			if (swallowErrors)
			{
				foreach (Exception e in failures)
				{
					TraceWriter.WriteException(TraceWriterLevel.Error, TraceSwitches.CategoryException, e);
				}
				return;
			}

			MultipleExceptions errors = new MultipleExceptions();
			foreach (Exception e in failures)
			{
				errors.Exceptions.Add(e);
			}
			throw errors;
		}
	}
}
