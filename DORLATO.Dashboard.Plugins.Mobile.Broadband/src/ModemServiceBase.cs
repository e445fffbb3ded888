using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Core.Library;

namespace Broadband.Connectivity
{
    /// <summary>
    /// Base of the services that talk to the mobile broadband device: they share one manager, so
    /// the COM sinks are advised once. The AT members are held only, since the device is reached
    /// through the Mobile Broadband API and not through AT commands.
    /// </summary>
    internal abstract class ModemServiceBase : MinimalService
    {
        private static readonly object singletonLock = new object();
        private static MobileBroadbandManager singleton;
        private ISimCommandsExecutor simExecutor;
        private IATAsyncAnswers asyncAnswersHelper;

        /// <summary>
        /// The manager shared by every service of the plug-in, created on first use.
        /// </summary>
        public static MobileBroadbandManager GetSingleton()
        {
            lock (singletonLock)
            {
                if (singleton == null)
                {
                    singleton = new MobileBroadbandManager();
                }

                return singleton;
            }
        }

        public ISimCommandsExecutor SimExecutor
        {
            get { return simExecutor; }
            set { simExecutor = value; }
        }

        public IATAsyncAnswers AsyncAnswersHelper
        {
            get { return asyncAnswersHelper; }
            set { asyncAnswersHelper = value; }
        }

        public virtual void OnBeforeSimReady()
        {
        }

        public virtual void OnSimReady()
        {
        }
    }
}
