/*
 * Settings for a retried operation: the number of tries, a header for errors, the action that
 * reports an ActionStatus, and a callback run on failure.
 */
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class RetryParameters
    {
        public int TriesCount { get; set; }

        public string ErrorHeader { get; set; }

        public Function<ActionStatus> Action { get; set; }

        public Procedure OnActionFailed { get; set; }
   }
}
