/*
 * Pairs an exception with a formatted hint for displaying it.
 */
using System;

namespace DORLATO.Dashboard.Client.BusinessEntities
{
    public class ExceptionInfo
    {
        public Exception Exception { get; set; }

        public object Hint { get; set; }
    }
}
