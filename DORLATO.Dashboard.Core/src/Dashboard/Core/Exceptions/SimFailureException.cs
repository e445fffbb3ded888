/*
 * SIM failure error with a fixed resource message and Priority 3.
 */
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Core.Exceptions
{
    public class SimFailureException : SimException
    {
        #region Constructors

        public SimFailureException()
            : base(ErrorMessages.SimFailureError)
        {
            Priority = 3;
        }
        #endregion
    }
}
