/*
 * Exposes the phone number pattern of SmsNumber.PhoneNumberHelper as a static client-side
 * property.
 */
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Client
{
    public static class PhoneNumbersInfo
    {
        public static string PhoneNumberPattern
        {
            get { return SmsNumber.PhoneNumberHelper.PhoneNumberPattern; }
        }
    }
}
