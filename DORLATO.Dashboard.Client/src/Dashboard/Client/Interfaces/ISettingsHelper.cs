using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Settings.Helpers;

namespace DORLATO.Dashboard.Client.Interfaces
{
    /// <summary>
    /// The user's settings as the screens see them (Helpers/Configuration/SettingsHelper): the
    /// bindable UserSettings, loaded from and saved to the settings files.
    /// </summary>
    public interface ISettingsHelper
    {
        UserSettings Settings { get; }

        IMultiplePersistentsElementsHelper GenericSettingsHelper { get; set; }

        INotificationHandler NotificationHandler { get; set; }

        void Initialize();

        void LoadSettings(SettingsSection section);

        void Reset(SettingsSection section);

        void SaveSettings();

        ActionStatus CanChangeSettings(SettingsChangesAction action, IWindow ownerWindow);
    }
}
