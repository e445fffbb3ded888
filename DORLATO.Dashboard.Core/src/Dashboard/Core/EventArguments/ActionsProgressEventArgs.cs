/*
 * Progress event data that carries a message, with the percentage worked out from a step out of a
 * count.
 */
using System.ComponentModel;

namespace DORLATO.Dashboard.Core.EventArguments
{
    public class ActionsProgressEventArgs : ProgressChangedEventArgs
    {
        #region Constructors

        /// <summary>
        /// Integer percentage: step 3 of 8 gives 300/8 = 37; a count of 0 throws a
        /// DivideByZeroException.
        /// </summary>
        public ActionsProgressEventArgs(int step, int count, string message)
            : base(100*step/count, null /*userState*/)
        {
            Message = message;
        }

        #endregion

        #region Properties

        public string Message { get; private set; }

        #endregion
    }
}
