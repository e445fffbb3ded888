using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Describes the states an asynchronous action goes through: the state it starts from, the
    /// states that mean it succeeded or failed, and the states that break the wait for it.
    /// </summary>
    public class TransitionsStates<T>
    {
        public T InitialState { get; set; }

        public IList<T> SucceedStates { get; set; }

        public IList<T> ErrorStates { get; set; }

        public IList<T> BreakingStates { get; set; }
    }
}
