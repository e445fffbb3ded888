/*
 * Names string keys for the application's window kinds, such as APN, PIN, cache and default
 * prompts, exposed as static fields.
 */
using System;

namespace DORLATO.Dashboard.Client.Common
{
    class WindowIdentifiers
    {
        public static String Apn = "Apn";
        public static String Pin = "Pin";
        public static String CacheSet = "CacheSet";
        public static String CacheDelete = "CacheDelete";
        public static String Default = "Default";
        public static String DefaultAsk = "Ask";
        public static String DefaultWarn = "Warn";
        public static String DefaultPopup = "Popup";
        public static String DefaultPopupException = "PopupException";
        public static String AdminSettingsChanges = "AdminSettingsChanges";
    }
}
