namespace DORLATO.Dashboard.Settings.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;

    using DORLATO.Dashboard.Core;
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.EventArguments;
    using DORLATO.Dashboard.Core.Helpers;
    using Factory = DORLATO.DashBoard.Core.Factory;

    /// <summary>
    /// Service pour gérer les restrictions d'écriture sur les paramètres de l'ihm.
    /// </summary>
    public class AdminConfigurationHelper
    {
        private EventHandler<ActionStatusElementEventArgs<SettingsChangesAction>> settingsChanging;

        /// <summary>
        /// Gets the settings documents store.
        /// </summary>
        protected IDictionary<string, SettingElement> ConfigurationStore { get; private set; }

        /// <summary>
        /// Gets the settings admin values cache.
        /// </summary>
        protected IDictionary<string, object> AdminValuesCache { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether all settings are protected.
        /// </summary>
        public bool AllSettingsLocked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether all settings are disabled.
        /// </summary>
        public bool AllSettingsDisabled { get; set; }

        /// <summary>
        /// Gets or sets the settings indexes which are locked by some mandatory group.
        /// </summary>
        public IList<string> LockedSettings { get; set; }

        /// <summary>
        /// Gets or sets the settings indexes which are disabled by some mandatory group.
        /// </summary>
        public IList<string> DisabledSettings { get; set; }

        /// <summary>
        /// Gets or sets the settings of to manage.
        /// </summary>
        public ApplicationSettingsBase SettingsBase { get; set; }

        /// <summary>
        /// Gets or sets the name of the settings database group.
        /// </summary>
        public string SettingsGroupName { get; set; }

        /// <summary>
        /// Gets the helpers list.
        /// </summary>
        public static IList<AdminConfigurationHelper> AdminHelpers { get; private set; }

        /// <summary>
        /// Occurs when the admin is about to modify some settings but with a restricted policy.
        /// </summary>
        public event EventHandler<ActionStatusElementEventArgs<SettingsChangesAction>> SettingsChanging
        {
            add { settingsChanging += value; }
            remove { settingsChanging -= value; }
        }

        /// <summary>
        /// Gets the object identifying the user options.
        /// </summary>
        public static UserSettings UserSettings
        {
            get { return Factory.Instance.UserSettings; }
        }

        static AdminConfigurationHelper()
        {
            AdminHelpers = new List<AdminConfigurationHelper>();
        }

        internal AdminConfigurationHelper()
        {
            // Every instance registers itself in the static list and is never removed.
            // HasLockedSettings therefore sees every helper that was ever created.
            AdminHelpers.Add(this);
            ConfigurationStore = new Dictionary<string, SettingElement>();
            AdminValuesCache = new Dictionary<string, object>();
        }

        /// <summary>
        /// Initializes the helper.
        /// </summary>
        /// <param name="level">The <see cref="ConfigurationUserLevel"/> that identifies the configuration file.</param>
        public void Initialize(ConfigurationUserLevel level)
        {
            var configuration = ConfigurationManager.OpenExeConfiguration(level);
            // Lists assigned before Initialize are kept. Only missing lists are replaced with
            // empty ones.
            if (LockedSettings == null)
            {
                LockedSettings = new List<string>();
            }

            if (DisabledSettings == null)
            {
                DisabledSettings = new List<string>();
            }

            // Initialize can run more than once, so both stores are emptied here. This stops stale
            // elements or cached admin values from an earlier configuration from surviving.
            ConfigurationStore.Clear();
            AdminValuesCache.Clear();
            // Only the "userSettings" section group is read, for example "userSettings/MyGroup"
            // when SettingsGroupName is "MyGroup".
            string path = string.Format("userSettings/{0}", SettingsGroupName);
            var section = configuration.GetSection(path) as ClientSettingsSection;
            if (section != null)
            {
                foreach (object obj in section.Settings)
                {
                    var setting = obj as SettingElement;
                    // Assumes every entry in the section is a SettingElement. A duplicate setting
                    // name makes Add throw.
                    ConfigurationStore.Add(setting.Name, setting);
                }
            }

            // The flag is combined with |= and never cleared here. One helper with locks keeps
            // SettingsLocked true even if another helper initializes with none.
            UserSettings.SettingsLocked |= InstanceHasLockedSettings();
        }

        /// <summary>
        /// Coerces the setting passed.
        /// </summary>
        /// <param name="propertyName">The setting name.</param>
        /// <param name="value">The setting value.</param>
        public void CoerceValue(string propertyName, ref object value)
        {
            if (IsDisabled(propertyName))
            {
                // A disabled setting always takes the admin value, so any value the caller
                // supplied is overwritten.
                value = GetAdminValue(propertyName);
            }
        }

        private object GetAdminValue(string propertyName)
        {
            object value;
            if (!AdminValuesCache.TryGetValue(propertyName, out value))
            {
                var entry = SettingsBase.Properties[propertyName];
                SettingElement element;
                // A setting that is absent from the admin section falls back to the property's
                // declared default. The admin value then equals the application default.
                if (ConfigurationStore.TryGetValue(propertyName, out element))
                {
                    value = TypeConverterHelper.GetObject(
                        entry.PropertyType,
                        element.Value.ValueXml.InnerXml,
                        element.SerializeAs);
                }
                else
                {
                    value = TypeConverterHelper.GetObject(entry.PropertyType, entry.DefaultValue, entry.SerializeAs);
                }

                // The value is cached by name after its first read. Later changes to the
                // configuration are not seen until Initialize clears the cache.
                AdminValuesCache.Add(propertyName, value);
            }

            return value;
        }

        /// <summary>
        /// Determines if the caller can modify the option from its shortcut, without any settings values.
        /// </summary>
        /// <param name="propertyName">The setting name.</param>
        /// <returns><c>true</c> if the setting is writable</returns>
        public bool CanUpdate(string propertyName)
        {
            // This overload ignores the new value. A locked setting is reported as not writable
            // even when the value would equal the admin value.
            return !IsDisabled(propertyName) && !IsLocked(propertyName);
        }

        /// <summary>
        /// Determines if the caller can modify the option value.
        /// </summary>
        /// <param name="propertyName">The setting name.</param>
        /// <param name="value">The new value.</param>
        /// <returns>
        /// The status
        /// </returns>
        public ActionStatus CanUpdate(string propertyName, object value)
        {
            // Disabled is checked before locked. A setting in both lists is therefore denied
            // outright and never challenged.
            if (IsDisabled(propertyName))
            {
                return ActionStatus.Denied;
            }

            if (IsLocked(propertyName))
            {
                var refValue = GetAdminValue(propertyName);
                // Setting a locked option to the admin value needs no challenge.
                if (object.Equals(refValue, value))
                {
                    return ActionStatus.Required;
                }

                // Event subscribers decide the outcome of the challenge, and the result of the
                // last handler wins. With no subscriber, a change to a locked option is always
                // denied.
                if (settingsChanging != null)
                {
                    var args = new ActionStatusElementEventArgs<SettingsChangesAction>(SettingsChangesAction.Challenge);
                    settingsChanging(this, args);
                    return args.Result;
                }
                else
                {
                    return ActionStatus.Denied;
                }
            }

            return ActionStatus.Required;
        }

        private bool IsDisabled(string propertyName)
        {
            // Before Initialize, DisabledSettings may still be null when AllSettingsDisabled is
            // false.
            return AllSettingsDisabled || DisabledSettings.Contains(propertyName);
        }

        private bool IsLocked(string propertyName)
        {
            // The lists only take effect while the global SettingsLocked flag is set. When the
            // flag is cleared, every setting becomes writable without a challenge.
            return UserSettings.SettingsLocked && (AllSettingsLocked || LockedSettings.Contains(propertyName));
        }

        /// <summary>
        /// Determines if the settings locker is active.
        /// </summary>
        /// <returns><c>true</c> if the admin helpers has some locked settings enabled.</returns>
        public static bool HasLockedSettings()
        {
            foreach (var helper in AdminHelpers)
            {
                if (helper.InstanceHasLockedSettings())
                {
                    return true;
                }
            }

            return false;
        }

        private bool InstanceHasLockedSettings()
        {
            return AllSettingsLocked || LockedSettings.Count > 0;
        }
    }
}
