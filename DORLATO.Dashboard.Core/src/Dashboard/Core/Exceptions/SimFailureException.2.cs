/*
 * SIM exception with a fixed resource message and Priority set to 3.
 */
using DORLATO.DashBoard.Core.Properties;
using DORLATO.Dashboard.Core.Exceptions;

namespace DORLATO.DashBoard.Core.Exceptions
{
    public class SimFailureException : SimException
    {
        public SimFailureException()
            : base(Resources.SimFailureError)
        {
            Priority = 3;
        }
    }
}
