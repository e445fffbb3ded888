/*
 * Base for plugins that run as services. The lifecycle hooks forward to the plugin's own start,
 * suspend and stop methods only when a PluginHelper is set. CanActivate decides whether the plugin
 * applies to an operator from its enabled flag and its supported and forbidden operator lists.
 */
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.Library
{
    public abstract class Plugin : MinimalService, IPlugin
    {
        public IPluginHelper PluginHelper { get; set; }
        public string GroupName { get; protected set; }
        public object Extension { get; set; }
        protected IList<string> SupportedOperators { get; private set; }
        protected IList<string> ForbiddenOperators { get; private set; }

        protected Plugin()
        {
            SupportedOperators = new List<string>();
            ForbiddenOperators = new List<string>();
        }

        /// <summary>
        /// Without a PluginHelper the base OnStarted is skipped as well, whereas suspend and stop
        /// still call the base.
        /// </summary>
        protected override void OnStarted()
        {
            if (PluginHelper != null)
            {
                OnPluginStarted();
                base.OnStarted();
            }
        }

        protected override void OnSuspended()
        {
            if (PluginHelper != null)
                OnPluginSuspended();
            base.OnSuspended();
        }

        protected override void OnStopped()
        {
            if (PluginHelper != null)
                OnPluginStopped();
            base.OnStopped();
        }

        public abstract void Initialize();
        protected abstract void OnPluginStarted();
        protected abstract void OnPluginSuspended();
        protected abstract void OnPluginStopped();
        protected abstract bool IsEnabled { get; }
        /// <summary>
        /// The dongle is not consulted by this check. Example: with SupportedOperators empty and
        /// ForbiddenOperators holding "X", an enabled plugin activates for "Y" but not for "X".
        /// </summary>
        public virtual bool CanActivate(string operatorCode, CompositeDevice dongle)
        {
            return IsEnabled
                   && IsSupported(operatorCode)
                   && !IsForbidden(operatorCode);
        }

        /// <summary>
        /// An empty forbidden list forbids nothing.
        /// </summary>
        private bool IsForbidden(string operatorCode)
        {
            if (ForbiddenOperators.Count == 0)
                return false;
            return ForbiddenOperators.Contains(operatorCode);
        }

        /// <summary>
        /// An empty supported list means every operator is supported; once any code is listed, only
        /// the listed codes pass.
        /// </summary>
        private bool IsSupported(string operatorCode)
        {
            if (SupportedOperators.Count == 0)
                return true;
            return SupportedOperators.Contains(operatorCode);
        }
    }
}
