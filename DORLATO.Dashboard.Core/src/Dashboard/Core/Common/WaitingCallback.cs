/*
 * Pairs a one-argument Procedure with its argument so it can be run later through
 * IWaitingCallback. Call passes Element to Action, so Action must be set first.
 */
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.Common
{
    public class WaitingCallback<T> : IWaitingCallback 
    {
        #region Public Properties

        public Procedure<T> Action { get; set; }

        public T Element { get; set; }

        #endregion 

        #region Public Methods

        public void Call()
        {
            Action(Element);
        }

        #endregion
    }
}
