/*
 * Password error for a required PUK, with Priority 4 from its base class.
 */
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Core.Exceptions
{
	public class SimPukRerquiredException: SimPasswordException
	{
        #region Constructors

        public SimPukRerquiredException()
            : base(ErrorMessages.SimPukRequired)
        {
        }
        #endregion     
	}
}
