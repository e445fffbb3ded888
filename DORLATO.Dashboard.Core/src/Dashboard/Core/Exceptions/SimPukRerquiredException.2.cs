using DORLATO.DashBoard.Core.Properties;

namespace DORLATO.DashBoard.Core.Exceptions
{
    /// <summary>
    /// Is thrown when PUK is required to unlock SIM.
    /// </summary>
    public class SimPukRerquiredException : SimPasswordException
    {
        /// <summary>
        /// Initializes a new instance of the "SimPukRerquiredException" class.
        /// </summary>
        public SimPukRerquiredException()
            : base(Resources.SimPukRequired)
        {
        }
    }
}
