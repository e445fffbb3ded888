namespace DORLATO.Dashboard.Settings.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;

    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.EventArguments;
    using DORLATO.Dashboard.Settings.ApplicationScope;

    /// <summary>
    /// User settings under the administrator's restrictions (<see cref="LockedSettings"/>): a
    /// disabled setting reads as its admin value and refuses changes, and a change to a locked
    /// setting is allowed only when it restores the admin value or the challenge succeeds. The admin
    /// values are the userSettings of the application configuration file.
    /// </summary>
    public abstract class LockableSettingsBase : ApplicationSettingsBase
    {
        private readonly AdminConfigurationHelper adminHelper;

        private bool adminHelperInitialized;

        protected LockableSettingsBase()
        {
            // Registered at once, with empty lists, so AdminConfigurationHelper.HasLockedSettings
            // may walk it before the restrictions are read.
            adminHelper = new AdminConfigurationHelper
            {
                SettingsBase = this,
                SettingsGroupName = GetType().FullName,
                LockedSettings = new List<string>(),
                DisabledSettings = new List<string>()
            };
        }

        /// <summary>
        /// Occurs when a locked setting is about to change to a value other than the admin value;
        /// the handler sets the result (Success allows the change).
        /// </summary>
        public event EventHandler<ActionStatusElementEventArgs<SettingsChangesAction>> AdminSettingsChanging
        {
            add { AdminHelper.SettingsChanging += value; }
            remove { AdminHelper.SettingsChanging -= value; }
        }

        /// <summary>
        /// The helper, with the restrictions read on first use rather than in the constructor, so
        /// a damaged configuration file surfaces as a ConfigurationException from the first read
        /// of a setting, where the client catches it.
        /// </summary>
        private AdminConfigurationHelper AdminHelper
        {
            get
            {
                lock (adminHelper)
                {
                    if (!adminHelperInitialized)
                    {
                        // Set first: reading a setting from a SettingsLocked handler while
                        // Initialize runs must not start a second initialization.
                        adminHelperInitialized = true;
                        try
                        {
                            LockedSettings restrictions = LockedSettings.Default;
                            adminHelper.AllSettingsLocked = restrictions.AllSettingsLocked;
                            adminHelper.AllSettingsDisabled = restrictions.AllSettingsDisabled;
                            adminHelper.LockedSettings = ToList(restrictions.LockedSettingsNames);
                            adminHelper.DisabledSettings = ToList(restrictions.DisabledSettingsNames);
                            adminHelper.Initialize(ConfigurationUserLevel.None);
                        }
                        catch
                        {
                            adminHelperInitialized = false;
                            throw;
                        }
                    }
                }

                return adminHelper;
            }
        }

        /// <summary>
        /// Gets a setting; a disabled one gives the admin value whatever the user stored.
        /// </summary>
        public override object this[string propertyName]
        {
            get
            {
                object value = base[propertyName];
                AdminHelper.CoerceValue(propertyName, ref value);
                return value;
            }

            set
            {
                base[propertyName] = value;
            }
        }

        /// <summary>
        /// Cancels the change unless the admin rules allow it.
        /// </summary>
        protected override void OnSettingChanging(object sender, SettingChangingEventArgs e)
        {
            ActionStatus status = AdminHelper.CanUpdate(e.SettingName, e.NewValue);
            if (status != ActionStatus.Required && status != ActionStatus.Success)
            {
                e.Cancel = true;
            }

            base.OnSettingChanging(sender, e);
        }

        private static List<string> ToList(IEnumerable<string> names)
        {
            return names == null ? new List<string>() : new List<string>(names);
        }
    }
}
