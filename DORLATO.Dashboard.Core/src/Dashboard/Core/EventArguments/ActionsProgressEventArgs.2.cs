/*
 * Progress event data carrying a message and a percentage computed from a step and a count.
 */
using System.ComponentModel;

namespace DORLATO.DashBoard.Core.EventArguments
{
    public class ActionsProgressEventArgs :ProgressChangedEventArgs 
    {
        /// <summary>
        /// Integer math: step 1 of 3 gives 33; a count of zero throws.
        /// </summary>
        public ActionsProgressEventArgs(int step, int count, string message)
            : base(100 * step / count, null)
        {
            this.Message = message;
        }

        public string Message { get; private set; }
    }
}
