/*
 * Change-notifying SIM session state: whether the PIN is enabled, entered and verified, plus the
 * access technology and access point name to use. Only IsPinEntred also raises the plain
 * PinEntredChanged event, for listeners that are not bound through property notification.
 * AccessPointNameToUse is a plain property and raises nothing.
 */
using NotifyObject = DORLATO.Dashboard.Core.BusinessEntities.NotifyObject;
using System;
using DORLATO.DashBoard.Core.Interfaces;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class SimContext : NotifyObject
    {
        public event EventHandler PinEntredChanged;

        private bool _isPinVerified;
        public bool IsPinVerified
        {
            get
            {
                return _isPinVerified;
            }
            set
            {
                this.SetPropertyStruct("IsPinVerified", ref _isPinVerified, value);
            }
        }

        private bool _isPinEntred;
        public bool IsPinEntred
        {
            get
            {
                return _isPinEntred;
            }
            set
            {
                this.SetPropertyStruct("IsPinEntred", ref _isPinEntred, value, OnPinEntredChanged);
            }
        }

        private bool _isPinEnabled;
        public bool IsPinEnabled
        {
            get
            {
                return _isPinEnabled;
            }
            set
            {
                this.SetPropertyStruct("IsPinEnabled", ref _isPinEnabled, value);
            }
        }

        private AccessTechnologyChoice _accessTechnologyToUse;
        public AccessTechnologyChoice AccessTechnologyToUse
        {
            get
            {
                return _accessTechnologyToUse;
            }
            set
            {
                this.SetPropertyStruct("AccessTechnologyToUse", ref _accessTechnologyToUse, value);
            }
        }

        public string AccessPointNameToUse { get; set; }
        
        /// <summary>
        /// Writes the field directly, so the initial ThreeGFavorite choice raises no notification.
        /// </summary>
        public SimContext()
        {
            _accessTechnologyToUse = AccessTechnologyChoice.ThreeGFavorite;
        }

        /// <summary>
        /// Callback passed to SetPropertyStruct for IsPinEntred; it raises PinEntredChanged with
        /// empty arguments when a handler is attached.
        /// </summary>
        void OnPinEntredChanged(bool value)
        {
            if (PinEntredChanged != null)
            {
                PinEntredChanged(this, EventArgs.Empty);
            }
        }
    }
}
