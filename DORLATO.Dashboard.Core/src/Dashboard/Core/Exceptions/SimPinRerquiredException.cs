/*
 * Password error for a required PIN, with Priority 4 from its base class.
 */
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Core.Exceptions
{
	public class SimPinRerquiredException: SimPasswordException
	{
        #region Constructors

        public SimPinRerquiredException()
            : base(ErrorMessages.SimPinRequired)
        {
        }
        #endregion     
	}
}
