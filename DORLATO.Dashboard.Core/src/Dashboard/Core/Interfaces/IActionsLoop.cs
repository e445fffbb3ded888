/*
 * Runs procedures, or one action per element, either in parallel or in sequence. MaxThreads is
 * settable, and each call takes a silent flag.
 */
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IActionsLoop
    {
        int MaxThreads { get; set; }

        void ParallelInvoke(IList<Procedure> procedures, bool silent);

        void ParallelForEach<T>(IList<T> elements, Procedure<T> action, bool silent);

        void SyncInvoke(IEnumerable<Procedure> actions, bool silent);

        void SyncForEach<T>(IList<T> elements, Procedure<T> action, bool silent);
    }
}
