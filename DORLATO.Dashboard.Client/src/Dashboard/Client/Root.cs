/*
 * Holds client-wide services as settable static properties that other code reads, such as
 * ExceptionsDecorator formatting hints through NotificationHandler. Nothing here assigns them, so
 * each stays null or false until set elsewhere.
 */
using DORLATO.Dashboard.Client.Interfaces;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client
{
    /// <summary>
    /// Module principal
    /// </summary>
    public static class Root
    {
        #region Properties

        // Notification
        public static INotificationHandler NotificationHandler { get; set; }

        // Themes
        public static ThemesHelper ThemesHelper { get; set; }
        /// <summary>
        /// Colors, icons and rendering sizes each have their own slot, separate from ThemesHelper,
        /// though all use the same type.
        /// </summary>
        public static ThemesHelper ColorsHelper { get; set; }
        public static ThemesHelper IconsHelper { get; set; }

        public static ThemesHelper RenderingSizeHelper { get; set; }

        // Culture
        public static IUICultureHelper UICultureHelper { get; set; }

        // Settings
        public static DORLATO.Dashboard.Client.Interfaces.ISettingsHelper SettingsHelper { get; set; }

        /// <summary>
        /// A plain flag; nothing here acts on it.
        /// </summary>
        public static bool IsRandomThemes { get; set; }

        #endregion
    }
}
