using System;

namespace DORLATO.Dashboard.Client.BusinessEntities
{
    /// <summary>
    /// The parts of the settings that SettingsHelper loads or resets together.
    /// </summary>
    [Flags]
    public enum SettingsSection
    {
        None = 0,
        Global = 1,
        Culture = 2,
        SmsCenterNumber = 4,
        ServicesBar = 8,
        All = Global | Culture | SmsCenterNumber | ServicesBar
    }
}
