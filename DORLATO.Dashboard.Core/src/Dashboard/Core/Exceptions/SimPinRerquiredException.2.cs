using DORLATO.DashBoard.Core.Properties;

namespace DORLATO.DashBoard.Core.Exceptions
{
    /// <summary>
    /// Is thrown when PIN is required to unlock SIM.
    /// </summary>
    public class SimPinRerquiredException : SimPasswordException
    {
        /// <summary>
        /// Initializes a new instance of the "SimPinRerquiredException" class.
        /// </summary>
        public SimPinRerquiredException()
            : base(Resources.SimPinRequired)
        {
        }
    }
}
