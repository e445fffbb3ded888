/*
 * Stored data for one SIM, built on SimContainer: phone number, password, profile, totals,
 * options, SMS storage, services bar items and consumption. The constructor creates the SMS store,
 * a services bar collection from the factory and default dashboard options. TotalStats is created
 * lazily when first read. Setting PhoneNumber converts the value to local form before storing it,
 * and raises NumberChanged through the SetProperty callback. UserConsumption raises
 * UserConsumptionChanged the same way. DashboardOptions is written under a different XML element
 * name.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.Core.Common;
using DORLATO.DashBoard.Core.BusinessEntities;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class SimRepository : SimContainer
    {
        #region Fields
        private string _phoneNumber;
        private int _retrievalPriority;
        private bool _isCorpNumber;
        private UserProfile _profile;
        private MinimalConnectionStats _totalStats;
        private DashboardOptionsConfiguration _dashboardOptions;
        private UserConsumptionInfo _userConsumption;
        #endregion
        #region Constructors

        public SimRepository()
        {
            SmsStore = new SmsStore();
            // The services bar collection comes from the shared factory instance, which must be
            // set up before a SimRepository is created.
            ServicesBarItems = Factory.Instance.Lists.CreateCollection<ServicesBarItem>();
            DashboardOptions = new DashboardOptionsConfiguration();
        }
        #endregion
        #region Properties

        public string Password { get; set; }


        public NetworkOperator ManualOperator { get; set; }

        public UserProfile Profile
        {
            get
            {
                return _profile;
            }
            set
            {
                SetProperty("Profile", ref _profile, value);
            }
        }

        public MinimalConnectionStats TotalStats
        {
            get
            {
                // The getter never returns null. Even after null is assigned through the setter,
                // the next read stores a new MinimalConnectionStats directly in the field, and
                // that replacement raises no TotalStats notice.
                if (_totalStats == null)
                {
                    _totalStats = MinimalConnectionStats.New();
                }
                return _totalStats;
            }
            set 
            {
                SetProperty("TotalStats", ref _totalStats, value);
            }
        }

       

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                // The value handed to SetProperty is the local form from ToLocalNumber, not the
                // raw input, so the stored number and what PhoneNumber returns are always in that
                // form.
                var localValue = SmsNumber.PhoneNumberHelper.ToLocalNumber(value);
                SetProperty("PhoneNumber", ref _phoneNumber, localValue, OnNumberChanged);
            }
        }

        public int RetrievalPriority
        {
            get
            {
                return _retrievalPriority;
            }
            set
            {
                SetProperty("RetrievalPriority", ref _retrievalPriority, value);
            }
        }

        public bool IsCorpNumber
        {
            get { return _isCorpNumber; }
            set
            {
                SetProperty("IsCorpNumber", ref _isCorpNumber, value);
            }
        }

        /// <summary>
        /// XmlSerializer reads and writes this property under the element name OfferInfo. Renaming
        /// the property keeps the XML the same, but changing this attribute changes which element
        /// stored data is read from.
        /// </summary>
        [XmlElement("OfferInfo")]
        public DashboardOptionsConfiguration DashboardOptions
        {
            get
            {
                return _dashboardOptions;
            }
            set
            {
                SetProperty("DashboardOptions", ref _dashboardOptions, value);
            }
        }

        /// <summary>
        /// SmsCenterNumber, SmsStore, ServicesBarItems and UseServicesBarItems are auto-properties;
        /// replacing them raises no change notice.
        /// </summary>
        public SmsNumber SmsCenterNumber { get; set; }

        public SmsStore SmsStore { get; set; }

        public Collection<ServicesBarItem> ServicesBarItems { get; set; }

        public UserConsumptionInfo UserConsumption
        {
            get { return _userConsumption; }
            set
            {
                SetProperty("UserConsumption", ref _userConsumption, value, OnUserConsumptionChanged);
            }
        }

        public bool UseServicesBarItems { get; set; }

        #endregion

        #region Events
        /// <summary>
        /// Event notifié lors du changement de <see cref="PhoneNumber"/>, à destination des Presenters 
        /// devant être au courant du numéro.
        /// </summary>
        /// <remarks>On ne peut pas utiliser les mécanisme de <see cref="System.ComponentModel.INotifyPropertyChanged"/> du fait de la sélectivité des listeners</remarks>
        public event EventHandler NumberChanged;

        public event EventHandler UserConsumptionChanged;

        #endregion
        #region Methods

        /// <summary>
        /// Used as the SetProperty callback for PhoneNumber. The value is not passed on; listeners
        /// read PhoneNumber from the sender.
        /// </summary>
        private void OnNumberChanged(string value)
        {
            var numberChangedHandler = NumberChanged;
            if (numberChangedHandler != null)
            {
                numberChangedHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Used as the SetProperty callback for UserConsumption. It raises the event with empty
        /// arguments, so listeners read UserConsumption themselves.
        /// </summary>
        private void OnUserConsumptionChanged(UserConsumptionInfo value)
        {
            var userConsumptionChangedHandler = UserConsumptionChanged;
            if (userConsumptionChangedHandler != null)
            {
                userConsumptionChangedHandler(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
