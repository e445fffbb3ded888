/*
 * Reads and changes the SIM lock through the shared helper: GetPinState turns the raw PIN status
 * into a lock state with remaining and total tries, and the verify, change, unlock and activation
 * methods map the helper's ActionStatus to a boolean. EnterPin and UnlockPin also turn a
 * SimPasswordException into false and clear the helper's cache after a success, since the SIM
 * state has then changed.
 */
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;
using DORLATO.Dashboard.Resources;



namespace Core
{
    internal sealed class PinHelper : MobileApiBase, IATPinHelper
    {
        #region constructor

        public PinHelper()
            : base()
        {
        }

        #endregion

        #region public properties

        public override string FriendlyName
        {
            get { return GenericSettings.WebTrotter_PinHelper_FriendlyName; }
        }

        #endregion

        #region pin API

        public PinInfo GetPinState()
        {
            var status = GetSharedHelper().GetPinStatus();
            var info = new PinInfo()
            {
                State = DashboardConverters.ParseSimLockState(status.SimState)
            };

            int retry;
            // Only Pin, Ready and Puk fill the try counts; any other state leaves Remaining and
            // Total at PinInfo's defaults. An unparsable counter is read as 3, so an empty
            // SimPukTimes gives Remaining 3 of Total 10, while the PIN path reports a Total of 3.
            switch (info.State)
            {
                case SimLockState.Pin:
                case SimLockState.Ready:
                    {
                        if (!int.TryParse(status.SimPinTimes, out retry))
                            retry = 3;
                        info.Remaining = retry;
                        info.Total = 3;
                        break;
                    }
                case SimLockState.Puk:
                    {
                        if (!int.TryParse(status.SimPukTimes, out retry))
                            retry = 3;
                        info.Remaining = retry;
                        info.Total = 10;
                        break;
                    }
            }
            return info;
        }

        /// <summary>
        /// A code the router refuses comes as a SimPasswordException: a failed try, as for UnlockPin.
        /// </summary>
        public bool EnterPin(string pin)
        {
            ActionStatus result;
            try
            {
                result = GetSharedHelper().VerifyPin(pin);
            }
            catch (SimPasswordException)
            {
                // Mapped to false, the same as any non-Success status, and the cache is left
                // untouched.
                return false;
            }
            var isSuccess = (result == ActionStatus.Success);
            // The cache is cleared only after a success, so later status reads reflect the new SIM
            // state, while a failed try leaves it as it was.
            if (isSuccess)
                GetSharedHelper().ClearCache();
            return isSuccess;
        }

        public bool ChangePin(string pin, string newPin)
        {
            // Unlike EnterPin and UnlockPin, no SimPasswordException is caught here and the cache
            // is not cleared.
            var result = GetSharedHelper().ChangePin(pin, newPin);
            return (result == ActionStatus.Success);
        }

        public bool UnlockPin(string puk, string newPin)
        {
            ActionStatus result;
            try
            {
                result = GetSharedHelper().UnlockPin(puk, newPin);
            }
            catch (SimPasswordException)
            {
                return false;
            }
            var isSuccess = (result == ActionStatus.Success);
            if (isSuccess)
                GetSharedHelper().ClearCache();
            return isSuccess;
        }

        public bool GetPinActivation()
        {
            var status = GetSharedHelper().GetPinStatus();
            // Activation counts as on whenever PinOptState holds anything other than the none
            // value, as judged by IsNotNoneValue.
            return DashboardConverters.IsNotNoneValue(status.PinOptState);
        }

        public bool SetPinActivation(bool isEnabled, string pin)
        {
            var result = GetSharedHelper().SetPinActivation(isEnabled, pin);
            return (result == ActionStatus.Success);
        }

        #endregion
    }
}
