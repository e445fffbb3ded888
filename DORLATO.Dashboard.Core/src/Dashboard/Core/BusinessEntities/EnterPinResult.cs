namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Outcome of ISimHelper.EnterPinIfNeeded: whether the SIM is unlocked (the PIN was entered,
    /// or none was needed), the PIN used if one is known, and the PIN state read from the SIM.
    /// </summary>
    public class EnterPinResult
    {
        public EnterPinResult(bool isEntred, string pinCode, PinInfo info)
        {
            IsEntred = isEntred;
            PinCode = pinCode;
            Info = info;
        }

        /// <summary>
        /// Gets a value indicating whether the SIM is past the PIN request.
        /// </summary>
        public bool IsEntred { get; private set; }

        /// <summary>
        /// Gets the PIN that was entered; null or empty when it is not known (for example when no
        /// PIN was needed), in which case callers must ask the user.
        /// </summary>
        public string PinCode { get; private set; }

        /// <summary>
        /// Gets the PIN state (attempts left, rules) used to prompt the user.
        /// </summary>
        public PinInfo Info { get; private set; }
    }
}
