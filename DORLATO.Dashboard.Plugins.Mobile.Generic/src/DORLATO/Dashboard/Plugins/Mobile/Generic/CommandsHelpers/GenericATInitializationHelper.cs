using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    /// <summary>
    /// Brings a modem to the state that the other helpers expect: errors given as text
    /// (AT+CMEE=2), no echo (ATE0), full functionality (AT+CFUN=1).
    /// </summary>
    public class GenericATInitializationHelper : EmptyATHelper, IATInitializationHelper
    {
        public override string FriendlyName
        {
            get { return "Initialization"; }
        }

        public virtual bool VerboseErrors(string exceptionMessage)
        {
            return SimExecutor.ExecuteSimpleCommand("AT+CMEE=2", exceptionMessage, null);
        }

        public virtual void NoEcho()
        {
            SimExecutor.ExecuteSilentCommand("ATE0");
        }

        public virtual void FullFunctionality()
        {
            SimExecutor.ExecuteSilentCommand("AT+CFUN=1");
        }

        /// <summary>
        /// An error line of the modem as the exception of the command that got it.
        /// </summary>
        public void ThrowException(string line)
        {
            throw new SimGeneralException(null, line);
        }
    }
}
