/*
 * Supplies operator-specific display text to the dashboard through three provider classes: window
 * and splash-screen titles, account info, and PIN and network-switch messages. Each implements one
 * core interface. Each class follows the same pattern: a static constructor builds one instance
 * and passes it to SetInstance, and callers such as OperatorConfigPlugin reach it through
 * GetInstance. The getters hold no state and forward to static text helpers or resource classes on
 * every read.
 */
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;

namespace DORLATO
{
    sealed partial class WindowsTitlesProvider : IWindowsTitles
	{
        private static IWindowsTitles instance;
        /// <summary>
        /// The static constructor runs once, before the first access to any static member such as
        /// GetInstance, so an instance has been handed to SetInstance before OperatorConfigPlugin
        /// asks for one.
        /// </summary>
        static WindowsTitlesProvider() { SetInstance(new WindowsTitlesProvider()); }

        public WindowsTitlesProvider() : base() { }  
    
        public string MainWindowTitle
        {
            // Nothing is cached, so each read returns whatever WindowsTitleTexts produces at that
            // moment.
            get { return WindowsTitleTexts.MainWindowTitle(); }
        }

        public string StartUpTitle
        {
            get { return WindowsTitleTexts.StartUpTitle(); }
        }

        public string StartUpFirstLine
        {
            get { return WindowsTitleTexts.StartUpFirstLine(); }
        }

        public string StartUpSecondLine
        {
            get { return WindowsTitleTexts.StartUpSecondLine(); }
        }

        public string StartUpThirdLine
        {
            get { return WindowsTitleTexts.StartUpThirdLine(); }
        }

        public string EndingTitle
        {
            get { return WindowsTitleTexts.EndingTitle(); }
        }

        public string EndingFirstLine
        {
            get { return WindowsTitleTexts.EndingFirstLine(); }
        }

        public string EndingSecondLine
        {
            get { return WindowsTitleTexts.EndingSecondLine(); }
        }
    }

    sealed partial class AccountInfoProvider : DORLATO.Dashboard.Core.Interfaces.IOperatorAccountInfo
    {
        private static DORLATO.Dashboard.Core.Interfaces.IOperatorAccountInfo instance;
        /// <summary>
        /// Same registration as WindowsTitlesProvider: one instance is passed to SetInstance the
        /// first time the type is touched.
        /// </summary>
        static AccountInfoProvider() { SetInstance(new AccountInfoProvider()); }

        public AccountInfoProvider() : base() { } 

        public string GroupHeader { get { return AccountInfoTexts.GroupHeader(); } }

        public string GroupContent { get { return AccountInfoTexts.GroupContent(); } }
    }
    sealed partial class OperatorMessagesProvider : DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IOperatorMessages
    {
        private static DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IOperatorMessages instance;
        static OperatorMessagesProvider() { SetInstance(new OperatorMessagesProvider()); }
        public OperatorMessagesProvider() : base() { }  
        /// <summary>
        /// PIN modification and unlock texts come from the SIM PinCode resources, while the
        /// matching warnings below come from OperatorMessageTexts.
        /// </summary>
        public string PinModificationMessage { get { return DORLATO.Dashboard.Resources.SIM.PinCode.PinModificationMessage; } }

        public string PinUnlockMessage { get { return DORLATO.Dashboard.Resources.SIM.PinCode.PinUnlockMessage; } }

        public string PinActivateMessage { get { return ""; } }

        public string PinDeactivateMessage { get { return ""; } }

        public string PinModificationWarning { get { return OperatorMessageTexts.PinModificationWarning(); } }

        public string PinUnlockWarning { get { return OperatorMessageTexts.PinUnlockWarning(); } }

        public string PinActivateWarning { get { return OperatorMessageTexts.PinActivateWarning(); } }

        public string PinDeactivateWarning { get { return ""; } }

        /// <summary>
        /// The Wi-Fi switch text is read from the shared client GlobalResources, unlike the two 3G
        /// messages, which come from OperatorMessageTexts.
        /// </summary>
        public string SwitchToWifi { get { return Dashboard.Resources.Client.GlobalResources.SwitchToWifi; } }

        public string SwitchTo3G { get { return OperatorMessageTexts.SwitchTo3G(); } }

        public string SwitchTo3GFromWifi { get { return OperatorMessageTexts.SwitchTo3GFromWifi(); } }
    }
}
