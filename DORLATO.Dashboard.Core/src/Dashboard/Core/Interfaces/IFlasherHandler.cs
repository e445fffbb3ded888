namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;

    /// <summary>
    /// IFlasherHandler is the interface that a flasher window must implement.
    /// </summary>
    /// <remarks>
    /// This interface provides all methods used by the plugin to flash a phone.
    /// </remarks>
    public interface IFlasherHandler
    {
        /// <summary>
        /// Once true, the handler no longer receives flasher updates.
        /// </summary>
        bool IsClosed { get; }

        /// <summary>
        /// Informs the flasher handler that its state has changed.
        /// </summary>
        /// <param name="state">State value.</param>
        void SetState(FlashState state);

        /// <summary>
        /// Gives the handler the phone data the plugin needs, such as the ICCID and IMEI.
        /// </summary>
        void SetFlashInfo(FlashInfo flashInfo);

        /// <summary>
        /// Display the error encountered.
        /// </summary>
        /// <param name="code">Code of the error.</param>
        /// <param name="message">Message of the error.</param>
        void SetError(FlashKnownError code, string message);

        /// <summary>
        /// Informs the flasher handler that its progression has changed.
        /// </summary>
        /// <param name="value">Indicates the current progression value.</param>
        /// <param name="maximum">Indicates the total value of the progression.</param>
        void ReportProgress(int value, int maximum);

        /// <summary>
        /// Store password rules provided by the phone to check that user password respects theses rules.
        /// </summary>
        void SetPasswordRules(int minLength, int maxLength, string inputPattern, string valuePattern);

        /// <summary>
        /// Implementation should open phone password dialog to allow flashing phone. 
        /// If 'null' is return, user has canceled password providing.
        /// </summary>
        /// <returns>string: password. Null if user canceled</returns>
        string AskPassword();
    }
}
