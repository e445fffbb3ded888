using NotifyObject = DORLATO.Dashboard.Core.BusinessEntities.NotifyObject;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    using System;

    using static SmsNumber;

    /// <summary>
    /// Represents information per SIM.
    /// </summary>
    public class SimRepository : NotifyObject
    {
        /// <summary>
        /// Phone number.
        /// </summary>
        private string _phoneNumber;

        /// <summary>
        /// Indicates whether the current number is personal or corporative.
        /// </summary>
        private bool _isCorpNumber;

        /// <summary>
        /// User's operator profile
        /// </summary>
        private UserProfile _profile;

        /// <summary>
        /// Aggregated statitic from all device sessions.
        /// </summary>
        private MinimalConnectionStats _totalStats;

        /// <summary>
        /// Operator's tariff.
        /// </summary>
        private MobileOffer _offerInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimRepository"/> class.
        /// </summary>
        public SimRepository()
        {
            // SmsStore is created up front so callers can use it without a null check, though the
            // setter can still replace it with null.
            SmsStore = new SmsStore();
        }

        /// <summary>
        /// Fires when phone number has been changed.
        /// </summary>
        public event EventHandler NumberChanged;

        /// <summary>
        /// Gets or sets SIM identity
        /// </summary>
        public string Identity { get; set; }

        /// <summary>
        /// Gets or sets SIM password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets manual network operator.
        /// </summary>
        public NetworkOperator ManualOperator { get; set; }

        /// <summary>
        /// Gets or sets a value (UserProfile) indicating the profile of the current user of the SIM.
        /// </summary>
        public UserProfile Profile
        {
            get { return _profile; }
            set { SetProperty("Profile", ref _profile, value); }
        }

        /// <summary>
        /// Gets or sets a value (MinimalConnectionStats) indicating the total stats of the SIM.
        /// </summary>
        public MinimalConnectionStats TotalStats
        {
            // Stats are created on first read, so this getter never returns null unless a caller
            // assigned null after the first read.
            get { return _totalStats ?? (_totalStats = MinimalConnectionStats.New()); }
            set { SetProperty("TotalStats", ref _totalStats, value); }
        }

        /// <summary>
        /// Gets or sets a value (PhoneNumber) indicating the number associated to the current SIM.
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }

            set
            {
                // The number is normalized to local form before storage, so change detection
                // compares normalized values and differently written forms of one number do not
                // raise events.
                var localNumber = PhoneNumberHelper.ToLocalNumber(value);
                // OnNumberChanged runs through SetProperty, after the field has been updated.
                SetProperty("PhoneNumber", ref _phoneNumber, localNumber, OnNumberChanged);
            }
        }

        /// <summary>
        /// Gets or sets a value (IsCorpNumber) indicating whether the number associated to the current SIM is a corp number or not.
        /// </summary>
        public bool IsCorpNumber
        {
            get
            {
                return _isCorpNumber;
            }

            set
            {
                SetPropertyStruct("IsCorpNumber", ref _isCorpNumber, value);
            }
        }

        /// <summary>
        /// Gets or sets data associated with user's tariff.
        /// </summary>
        public MobileOffer OfferInfo
        {
            get
            {
                return _offerInfo;
            }

            set
            {
                SetProperty("OfferInfo", ref _offerInfo, value);
            }
        }

        /// <summary>
        /// Contains information about SIM phonebook and SMSes.
        /// </summary>
        public SmsStore SmsStore { get; set; }

        /// <summary>
        /// The handler is copied to a local first so a concurrent unsubscribe cannot null it
        /// between the check and the call.
        /// </summary>
        private void OnNumberChanged(string value)
        {
            EventHandler evt = NumberChanged;
            if (evt != null)
            {
                evt(this, EventArgs.Empty);
            }
        }
    }
}
