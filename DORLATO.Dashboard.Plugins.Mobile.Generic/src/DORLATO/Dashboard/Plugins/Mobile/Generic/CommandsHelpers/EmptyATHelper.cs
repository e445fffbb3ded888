using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Core.Library;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    /// <summary>
    /// Base of the AT command helpers: a service that sends its commands through the executor of
    /// the modem port and reads the unsolicited answers of that port. It does nothing when the SIM
    /// becomes ready, and nothing on start or stop.
    /// </summary>
    public abstract class EmptyATHelper : MinimalService, IATHelper
    {
        public ISimCommandsExecutor SimExecutor { get; set; }

        public IATAsyncAnswers AsyncAnswersHelper { get; set; }

        public virtual void OnBeforeSimReady()
        {
        }

        public virtual void OnSimReady()
        {
        }
    }
}
