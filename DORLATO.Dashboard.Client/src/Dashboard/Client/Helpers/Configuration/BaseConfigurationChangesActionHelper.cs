/*
 * Holds what the configuration helpers share: a UserSettings object assigned by the caller, and a
 * loading flag that subclasses read to hold back prompts. Services and TaskManager are fetched
 * from Factory.Instance.Library on every access rather than stored.
 */
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Helpers.Configuration
{
    internal class BaseConfigurationChangesActionHelper
    {
        #region Properties

        public UserSettings Settings
        {
            get;
            set;
        }

        public virtual bool IsLoadingSettings
        {
            get;
            set;
        }

        public IServices Services
        {
            get
            {
                return Factory.Instance.Library.Services;
            }
        }

        public ITaskManager TaskManager
        {
            get
            {
                return Services.TaskManager;
            }
        }
        #endregion
    }
}
