/*
 * Fetches a configuration on the schedule that UpdaterBase provides, then hands each modular
 * updater entry in it to the handlers that other components have registered under that entry's
 * name. The constructor creates the handler dictionary and sets the update frequency.
 * RegisterUpdater and UnregisterUpdater add handlers to that dictionary and remove them from it.
 * ResolveUpdateState is where fetched data flows into NotifyUpdatersConfigurationHasChanged, which
 * looks each entry up by name in the same dictionary.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// main configuration updater: provides specific updaters configurations
    /// </summary>
    internal sealed class ConfigurationUpdater : UpdaterBase<ConfigurationUpdateInfo>, IConfigurationUpdaterService
    {
        /// <summary>
        /// Assigned only through SetHandlers, which only the constructor calls, so this is set
        /// before any registration or dispatch.
        /// </summary>
        private LockedEventDictionary<ElementEventArgs<ModularUpdaterInfo>> _registeredUpdaters;

        public ConfigurationUpdater()
        {
            SetHandlers(new LockedEventDictionary<ElementEventArgs<ModularUpdaterInfo>>());
            SetFrequency(UpdaterSettings.Default.ConfigurationUpdater);
        }

        #region UpdaterBase<ConfigurationUpdateInfo> members

        public override string FriendlyName
        {
            get
            {
                return StringResolver.GetString(-940371518);
            }
        }

        protected override string ErrorMessage
        {
            get
            {
                return DORLATO.Dashboard.Resources.Library.UpdateErrorMessages.Configuration;
            }
        }


        protected LockedEventDictionary<ElementEventArgs<ModularUpdaterInfo>> GetHandlers()
        {
            return _registeredUpdaters;
        }

        private void SetHandlers(LockedEventDictionary<ElementEventArgs<ModularUpdaterInfo>> value)
        {
            _registeredUpdaters = value;
        }

        protected override string GetUpdateUrl()
        {
            // No configuration URL is offered until a current phone number is known, and an empty
            // string counts the same as null.
            var msisdn = GetSimService().MsisdnService.CurrentNumber;
            if (string.IsNullOrEmpty(msisdn))
            {
                return null;
            }

            return UpdaterSettings.Default.ConfigurationUpdateUrl;
        }

        /// <summary>
        /// No filtering is done here, so every update event reaching this hook is allowed to
        /// proceed.
        /// </summary>
        protected override bool ShouldCheckUpdate(DORLATO.Dashboard.Core.EventArguments.UpdateEventArgs<ConfigurationUpdateInfo> updateEventArgs)
        {
            return true;
        }

        protected override UpdateState ResolveUpdateState(ConfigurationUpdateInfo data, bool triggeredByEvent)
        {
            // Handlers run synchronously on the calling thread before Success is returned, so an
            // exception thrown by a handler escapes this method instead of reaching the return.
            NotifyUpdatersConfigurationHasChanged(data.ModularUpdaters);

            return UpdateState.Success;
        }

        #endregion

        #region IConfigurationUpdaterService members
        public void RegisterUpdater(string value, EventHandler<ElementEventArgs<ModularUpdaterInfo>> modularUpdater)
        {
            // The key must equal a ModularUpdaterInfo.Name from the fetched configuration for the
            // handler to be called.
            GetHandlers().AddHandler(value, modularUpdater);
        }

        public void UnregisterUpdater(string value, EventHandler<ElementEventArgs<ModularUpdaterInfo>> modularUpdater)
        {
            GetHandlers().RemoveHandler(value, modularUpdater);
        }
        #endregion

        private void NotifyUpdatersConfigurationHasChanged(IEnumerable<ModularUpdaterInfo> modularUpdaters)
        {
            EventHandler<ElementEventArgs<ModularUpdaterInfo>> eventHandler;

            // For example, if the configuration lists entries A, B and A and only A has handlers,
            // those handlers run twice, once with each A entry, and B is skipped.
            foreach (var data in modularUpdaters)
            {
                if (GetHandlers().TryGetValue(data.Name, out eventHandler))
                {
                    // Guards a key that is present but maps to a null delegate.
                    if (eventHandler != null)
                    {
                        var args = new ElementEventArgs<ModularUpdaterInfo>(data);
                        eventHandler(this, args);
                    }
                }
            }
        }
    }


}
