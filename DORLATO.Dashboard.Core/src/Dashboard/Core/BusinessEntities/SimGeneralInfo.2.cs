/*
 * Identity and hardware details of a SIM and its modem, along with network information. Identity,
 * SerialNumber, Manufacturar and Model raise change notifications through SetProperty; the other
 * properties are plain. The constructor calls Clear, so every string starts empty rather than null
 * and NetworkInfo holds a fresh RasNetworkInformation.
 */
using System.Diagnostics.CodeAnalysis;
using DORLATO.DashBoard.Core.BusinessEntities.Interfaces;
using NotifyObject = DORLATO.Dashboard.Core.BusinessEntities.NotifyObject;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class SimGeneralInfo : NotifyObject
    {
        private string _serialNumber;
        private string _manufacturar;
        private string _model;
        private string _identity;

        public string Imsi { get; set; }

        public string OwnerOperator { get; set; }

        public string AccessPointName { get; set; }

        public string Identity
        {
            get { return _identity; }
            set { SetProperty("Identity", ref _identity, value); }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { SetProperty("SerialNumber", ref _serialNumber, value); }
        }

        public string Manufacturar
        {
            get { return _manufacturar; }
            set { SetProperty("Manufacturar", ref _manufacturar, value); }
        }
        public string Model
        {
            get { return _model; }
            set { SetProperty("Model", ref _model, value); }
        }

        public RasNetworkInformation NetworkInfo { get; set; }

        public SimGeneralInfo()
        {
            Clear();
        }

        /// <summary>
        /// Resets through the setters, so the four notifying properties can raise notifications
        /// when they held a value. NetworkInfo is replaced rather than emptied, so anyone holding
        /// the old object keeps it unchanged.
        /// </summary>
        public void Clear()
        {
            Imsi = string.Empty;
            Identity = string.Empty;
            OwnerOperator = string.Empty;
            SerialNumber = string.Empty;
            Manufacturar = string.Empty;
            Model = string.Empty;
            AccessPointName = string.Empty;
            NetworkInfo = new RasNetworkInformation();
        }
    }
}
