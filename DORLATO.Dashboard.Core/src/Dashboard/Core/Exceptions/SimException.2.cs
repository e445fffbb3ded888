/*
 * Exceptions for SIM password errors. SimPasswordException passes its message to SimException and
 * sets Priority. SimIncorrectPinException takes its message from the SimIncorrectPin resource.
 */
using System.Security.Permissions;
using DORLATO.Dashboard.Core.Exceptions;

namespace DORLATO.DashBoard.Core.Exceptions
{
    public class SimPasswordException : SimException
    {
        public SimPasswordException(string msg)
            :base(msg)
        {
           // Password errors carry priority 4 in SimException.
           Priority=4;
        }

    }

    public class SimIncorrectPinException : SimPasswordException
    {
        public SimIncorrectPinException()
            : base(Properties.Resources.SimIncorrectPin)
        {

        }
    }
}
