using System;
using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// The phone number (MSISDN) of the inserted SIM, kept in its repository together with the
    /// priority of the source that gave it. Sources (hotspot login, mobile web service, the
    /// operator's parrot number answering an SMS) may replace the number only with a priority at
    /// least as high as the one it has; the number is not looked for while abroad or when the
    /// operator is unknown.
    /// </summary>
    internal sealed class MsisdnService : MinimalService, IMsisdnService
    {
        private ISimRepositoriesService _simRepositoriesService;
        private IOperatorConfigurationService _operatorConfigurationService;
        private ISimHelper _simHelper;
        private ITaskManager _taskManager;
        private ISmsStoreHelper _smsStoreHelper;
        private MsisdnRetrievalState _retrievalState;

        public event EventHandler PhoneNumberReceived;

        public override string FriendlyName
        {
            get { return "MsisdnService"; }
        }

        public MsisdnRetrievalState RetrievalState
        {
            get { return _retrievalState; }
            set { SetProperty("RetrievalState", ref _retrievalState, value); }
        }

        /// <summary>
        /// Gets or sets the number of the current SIM; without a SIM there is none.
        /// </summary>
        public string CurrentNumber
        {
            get
            {
                SimRepository repository = CurrentRepository;
                return repository == null ? null : repository.PhoneNumber;
            }
            set
            {
                SimRepository repository = CurrentRepository;
                if (repository != null)
                {
                    repository.PhoneNumber = value;
                }
            }
        }

        public int CurrentRetrievalPriority
        {
            get
            {
                SimRepository repository = CurrentRepository;
                return repository == null || string.IsNullOrEmpty(repository.PhoneNumber) ? 0 : repository.RetrievalPriority;
            }
        }

        private SimRepository CurrentRepository
        {
            get { return _simRepositoriesService == null ? null : _simRepositoriesService.Current; }
        }

        #region Dependencies

        public void SetSimRepositoriesService(ISimRepositoriesService value)
        {
            _simRepositoriesService = value;
        }

        public void SetOperatorConfigurationService(IOperatorConfigurationService value)
        {
            _operatorConfigurationService = value;
        }

        public void SetSimHelper(ISimHelper value)
        {
            _simHelper = value;
        }

        public void SetTaskManager(ITaskManager value)
        {
            _taskManager = value;
        }

        public void SetSmsStoreHelper(ISmsStoreHelper value)
        {
            _smsStoreHelper = value;
        }

        #endregion

        public void Initialize()
        {
            _simRepositoriesService.CurrentRepositoryChanged += OnCurrentRepositoryChanged;
            if (_smsStoreHelper != null)
            {
                _smsStoreHelper.NewSms += OnNewSms;
            }
        }

        #region Rules

        /// <summary>
        /// Works out whether the number may be looked for now, and records why not in
        /// RetrievalState.
        /// </summary>
        public bool CanRetrievePhoneNumber()
        {
            RetrievalState = GetRetrievalState();
            return RetrievalState == MsisdnRetrievalState.None && CurrentRepository != null;
        }

        private MsisdnRetrievalState GetRetrievalState()
        {
            if (_simHelper != null && _simHelper.CurrentInfo.NetworkInfo != null && _simHelper.CurrentInfo.NetworkInfo.IsAbroad)
            {
                return MsisdnRetrievalState.MsisdnNotAllowedAbroad;
            }
            if (_operatorConfigurationService == null || _operatorConfigurationService.Current == null)
            {
                return MsisdnRetrievalState.MsisdnOperatorUnknown;
            }
            return MsisdnRetrievalState.None;
        }

        /// <summary>
        /// A number may be replaced by a source of the same or a higher priority; there must be a
        /// SIM to keep it.
        /// </summary>
        public bool CanUpdatePhoneNumber(int retrievalPriority)
        {
            return CurrentRepository != null && retrievalPriority >= CurrentRetrievalPriority;
        }

        /// <summary>
        /// Keeps the number and its priority with the SIM, saves the repositories and tells the
        /// listeners. A number refused by CanUpdatePhoneNumber is ignored.
        /// </summary>
        public void UpdatePhoneNumber(string phoneNumber, int retrievalPriority)
        {
            SimRepository repository = CurrentRepository;
            if (repository == null || !CanUpdatePhoneNumber(retrievalPriority))
            {
                return;
            }

            repository.PhoneNumber = phoneNumber;
            repository.RetrievalPriority = retrievalPriority;
            _simRepositoriesService.SaveRepositories();
            RaisePhoneNumberReceived();
        }

        #endregion

        #region Parrot number

        /// <summary>
        /// Without a known number, asks the operator's parrot number for it by SMS; the answer is
        /// read by OnNewSms from the messages the SMS store helper reads.
        /// </summary>
        protected override void OnStarted()
        {
            base.OnStarted();
            if (!string.IsNullOrEmpty(CurrentNumber))
            {
                RaisePhoneNumberReceived();
                return;
            }
            if (_simHelper == null || !CanRetrievePhoneNumber())
            {
                return;
            }

            IMsisdnRetrievalConfiguration configuration = _operatorConfigurationService.Current.MsisdnRetrievalConfiguration;
            if (configuration == null || configuration.ParrotNumber == null || string.IsNullOrEmpty(configuration.ParrotNumber.Number))
            {
                return;
            }

            // The request goes straight to the SIM, so it does not show among the user's messages.
            var request = new Sms { User = configuration.ParrotNumber, Message = configuration.ParrotMessage ?? string.Empty };
            if (_taskManager != null)
            {
                _taskManager.ExecuteBackground(() => _simHelper.RunLockedCommandsSet(() => _simHelper.SendPlainTextSms(request)));
            }
        }

        private void OnNewSms(object sender, NewSmsEventArgs e)
        {
            if (!IsActive || _operatorConfigurationService == null || _operatorConfigurationService.Current == null)
            {
                return;
            }

            IMsisdnRetrievalConfiguration configuration = _operatorConfigurationService.Current.MsisdnRetrievalConfiguration;
            if (configuration == null)
            {
                return;
            }

            foreach (SmsContainer container in e.Containers)
            {
                string number = ReadParrotAnswer(configuration, container.Sms);
                if (number != null)
                {
                    UpdatePhoneNumber(number, SimSettings.Default.ParrotRetrievalPriority);
                }
            }
        }

        /// <summary>
        /// The number a parrot answer gives: a message from the parrot number (or the rescue one)
        /// matching its answer pattern; the first group of the pattern is the number, or the
        /// whole match when the pattern has no group.
        /// </summary>
        internal static string ReadParrotAnswer(IMsisdnRetrievalConfiguration configuration, Sms sms)
        {
            if (sms == null || sms.Message == null)
            {
                return null;
            }

            string pattern = null;
            if (configuration.ParrotNumber != null && sms.User == configuration.ParrotNumber)
            {
                pattern = configuration.ParrotAnswerPattern;
            }
            else if (configuration.RescueParrotNumber != null && sms.User == configuration.RescueParrotNumber)
            {
                pattern = configuration.RescueParrotAnswerPattern;
            }
            if (string.IsNullOrEmpty(pattern))
            {
                return null;
            }

            Match match = Regex.Match(sms.Message, pattern);
            if (!match.Success)
            {
                return null;
            }
            return match.Groups.Count > 1 && match.Groups[1].Success ? match.Groups[1].Value : match.Value;
        }

        #endregion

        private void OnCurrentRepositoryChanged(object sender, EventArgs e)
        {
            RetrievalState = GetRetrievalState();
            if (!string.IsNullOrEmpty(CurrentNumber))
            {
                RaisePhoneNumberReceived();
            }
        }

        private void RaisePhoneNumberReceived()
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.DiagnosticSwitch05, "Phone number known with priority {0}", CurrentRetrievalPriority);
            var handler = PhoneNumberReceived;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
