/*
 * Holds identity data and settings for the SIM and its device, together with a
 * MobileNetworkInformation for its network link. The constructor calls Clear, which sets every
 * string to empty, the nullable flags to null, the plain flags to false and attaches a new network
 * object. Changes to IsWifiAccessActivated raise WifiAccessActivationChanged as well as the usual
 * property notice. Imsi, OwnerOperator, AccessPointName, the two notification flags and
 * NetworkInfo are auto-properties and raise no notice.
 */
using DORLATO.Dashboard.Core.Common;
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class SimGeneralInfo : NotifyObject
    {
        #region Fields
        private string _serialNumber;
        private string _manufacturer;
        private string _model;
        private string _identity;
        private string _revisionId;
        private string _iccid;
        private Uri _configurationUri;
        /// <summary>
        /// The two nullable flags are reset to null by Clear, a state distinct from false.
        /// </summary>
        private bool? _isAutoConnect;
        private bool? _isWifiAccessActivated;
        #endregion
        #region Constructors


        public SimGeneralInfo()
        {
            Clear();
        }
        #endregion

        #region Events

        public event EventHandler WifiAccessActivationChanged;
        #endregion


        public string Imsi { get; set; }

        public string OwnerOperator { get; set; }
        
        public string AccessPointName { get; set; }

        public string Identity
        {
            get { return _identity; }
            set { SetProperty("Identity", ref _identity, value); }
        }

        public string Iccid
        {
            get { return _iccid; }
            set { SetProperty("Iccid", ref _iccid, value); }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { SetProperty("SerialNumber", ref _serialNumber, value); }
        }

        public string Manufacturer
        {
            get { return _manufacturer; }
            set { SetProperty("Manufacturer", ref _manufacturer, value); }
        }

        public string Model
        {
            get { return _model; }
            set { SetProperty("Model", ref _model, value); }
        }

        public string RevisionId
        {
            get { return _revisionId; }
            set { SetProperty("RevisionId", ref _revisionId, value); }
        }

        public Uri ConfigurationUri
        {
            get { return _configurationUri; }
            set { SetProperty("ConfigurationUri", ref _configurationUri, value); }
        }

        public bool? IsAutoConnect
        {
            get { return _isAutoConnect; }
            set { SetProperty("IsAutoConnect", ref _isAutoConnect, value); }
        }

        public bool? IsWifiAccessActivated
        {
            get { return _isWifiAccessActivated; }
            set { SetProperty("IsWifiAccessActivated", ref _isWifiAccessActivated, value, OnWifiAccessActivationChanged); }
        }

        public bool SmsNotificationsActivated { get; set; }

        public bool RegistrationNotificationsActivated { get; set; }

        public MobileNetworkInformation NetworkInfo { get; set; }


        /// <summary>
        /// NetworkInfo is replaced with a new instance rather than cleared in place, so handlers
        /// attached to the previous instance's events are not carried over to the new one.
        /// </summary>
        public void Clear()
        {
            Imsi = string.Empty;
            Iccid = string.Empty;
            Identity = string.Empty;
            OwnerOperator = string.Empty;
            SerialNumber = string.Empty;
            Manufacturer = string.Empty;
            Model = string.Empty;
            AccessPointName = string.Empty;
            RevisionId = string.Empty;

            // The URI is the only value Clear sets to null; the text fields get empty strings
            // instead.
            ConfigurationUri = null ;


            IsAutoConnect = null;
            IsWifiAccessActivated = null;
            SmsNotificationsActivated = false;
            RegistrationNotificationsActivated = false;
            NetworkInfo = new MobileNetworkInformation();
        }

        /// <summary>
        /// The value is not passed on; the event has empty arguments, so listeners read
        /// IsWifiAccessActivated to learn the new state.
        /// </summary>
        private void OnWifiAccessActivationChanged(bool? value)
        {
            var activationChangedHandler = WifiAccessActivationChanged;
            if(activationChangedHandler != null)
            {
                activationChangedHandler(this, EventArgs.Empty);
            }
        }
    }



}
