using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;

namespace Broadband.Connectivity
{
    /// <summary>
    /// The SIM's PIN through the Mobile Broadband API, for the devices that have no AT port: the
    /// shared manager does the work; a PIN the SIM refuses is a false result, as for the AT helpers.
    /// </summary>
    internal sealed class MbnPinService : ModemServiceBase, IATPinHelper
    {
        public override string FriendlyName
        {
            get { return "Mobile Broadband PIN"; }
        }

        public PinInfo GetPinState()
        {
            return GetSingleton().GetPinInfo();
        }

        public bool EnterPin(string pin)
        {
            try
            {
                return GetSingleton().VerifyPin(pin);
            }
            catch (SimIncorrectPinException)
            {
                return false;
            }
        }

        public bool ChangePin(string oldPin, string newPin)
        {
            try
            {
                return GetSingleton().ChangePin(oldPin, newPin);
            }
            catch (SimIncorrectPinException)
            {
                return false;
            }
        }

        public bool UnlockPin(string puk, string newPin)
        {
            return GetSingleton().UnblockPin(puk, newPin);
        }

        public bool GetPinActivation()
        {
            return GetSingleton().IsPinEnabled();
        }

        public bool SetPinActivation(bool isActivated, string pin)
        {
            try
            {
                return isActivated ? GetSingleton().EnablePin(pin) : GetSingleton().DisablePin(pin);
            }
            catch (SimIncorrectPinException)
            {
                return false;
            }
        }
    }
}
