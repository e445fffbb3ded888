/*
 * Holds SIM state on a NotifyObject: PIN verified, entered and enabled flags, the chosen access
 * technology and APN settings. The flag and technology setters go through SetProperty. The APN
 * name and the refresh flag are plain properties.
 */
using System;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class SimContext : NotifyObject
    {
        public event EventHandler PinEntredChanged;

        private bool _isPinVerified;
        public bool IsPinVerified
        {
            get { return _isPinVerified; }
            set { SetProperty("IsPinVerified", ref _isPinVerified, value); }
        }

        private bool _isPinEntred;
        public bool IsPinEntred
        {
            get { return _isPinEntred; }
            set
            {
                // Passes OnPinEntredChanged to SetProperty, which in turn raises PinEntredChanged.
                SetProperty("IsPinEntred", ref _isPinEntred, value, OnPinEntredChanged);
            }
        }

        private bool _isPinEnabled;
        public bool IsPinEnabled
        {
            get { return _isPinEnabled; }
            set { SetProperty("IsPinEnabled", ref _isPinEnabled, value); }
        }

        private MobileAccessTechnologyChoice _accessTechnologyToUse;
        public MobileAccessTechnologyChoice AccessTechnologyToUse
        {
            get { return _accessTechnologyToUse; }
            set { SetProperty("AccessTechnologyToUse", ref _accessTechnologyToUse, value); }
        }

        public string AccessPointNameToUse { get; set; }

        public bool RefreshApnOnNextConnection { get; set; }

        public SimContext()
            : base()
        {
            // Sets the field directly, so the constructor raises no property notification for this
            // default of Best.
            _accessTechnologyToUse = MobileAccessTechnologyChoice.Best;
        }

        void OnPinEntredChanged(bool value)
        {
            // Checks for subscribers first, because invoking an event with none attached would
            // throw.
            if (null != PinEntredChanged)
                PinEntredChanged(this, EventArgs.Empty);
        }
    }
}
