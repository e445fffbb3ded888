/*
 * Password error for an incorrect PIN; it gets Priority 4 from SimPasswordException.
 */
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Core.Exceptions
{
    public class SimIncorrectPinException : SimPasswordException
    {
        #region Constructors

        public SimIncorrectPinException()
            : base(ErrorMessages.SimIncorrectPin)
        {
        }
        #endregion
    }
}
