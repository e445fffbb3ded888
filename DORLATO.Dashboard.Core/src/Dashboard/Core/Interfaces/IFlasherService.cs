namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;

    /// <summary>
    /// Used in order to provides flasher plugins commands to flasher handler.
    /// Defines methods that plugins must used in order to get information from flasher
    /// and give status when flashing phone.
    /// </summary>
    public interface IFlasherService
    {
        /// <summary>
        /// True while a flash operation is under way.
        /// </summary>
        bool IsBusy { get; }

        /// <summary>
        /// Stores the flash information that plugins read back through GetFlashInfo.
        /// </summary>
        void SetInfo(FlashInfo flashInfo);

        /// <summary>
        /// Plugin should call this method to get flash information to know its status and provides data.
        /// </summary>
        /// <returns>FlashInfo: Phone information useful for plugin. (ICCI, IMEI)</returns>
        FlashInfo GetFlashInfo(object instance);

        /// <summary>
        /// Result of GetFlashInfo. Informs plugin about its status.
        /// </summary>
        /// <returns>FlashHandlerState: status of information service (FlashInfo, Closed, NotOpen)</returns>
        FlashHandlerState GetFlashHandlerState(object instance);

        /// <summary>
        /// Define given password rules.
        /// </summary>
        void SetPasswordRules(object instance, int minLength, int maxLength, string inputPattern, string valuePattern);

        /// <summary>
        /// This method asks user for flashing password
        /// </summary>
        /// <returns>string: flasher password or null if user cancel window</returns>
        string AskPassword(object instance);
       
        /// <summary>
        /// To use in order to change the current status when flashing
        /// </summary>
        /// <returns>true if status have been changed</returns>
        bool SetState(object instance, FlashState state);
        
        /// <summary>
        /// This method change the status in flash information.
        /// </summary>
        bool SetError(object instance, int code, string message);

        /// <summary>
        /// Use in order to update progression bar ProgressBar
        /// </summary>
        /// <param name="value">Current progression value</param>
        /// <param name="maximum">Total value of the progression</param>
        bool ReportProgress(object instance, int value, int maximum);
    }
}
