/*
 * Logs state changes and times each one. Before any insertion, the current last entry receives the
 * time elapsed since the previous closing, and the stopwatch restarts. Validate can be called
 * directly to close the final entry.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    public class ReportStatesCollection<T1, T2> : Collection<ReportStateChanges<T1,T2>>
    {
        private Stopwatch Stopwatch { get; set; }

        public ReportStatesCollection()
        {
            Stopwatch = new Stopwatch();
            Stopwatch.Start();
        }

        /// <summary>
        /// The duration always goes to the last element, even when inserting at an earlier index.
        /// </summary>
        protected override void InsertItem(int index, ReportStateChanges<T1, T2> item)
        {
            Validate();
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Example: A is added, B is added 5s later, and Validate is called 3s after that, so A
        /// gets 5s and B gets 3s. On an empty collection nothing resets, so the first entry's time
        /// counts from construction, not from its insertion.
        /// </summary>
        public void Validate()
        {
            if (Count > 0)
            {
                var lastElement = Items[Count - 1];
                lastElement.DurationValue = Stopwatch.Elapsed;

                Stopwatch.Reset();
                Stopwatch.Start();
            }
        }
    }
}
