/*
 * Exposes the phone number pattern from SmsNumber's shared helper, or null while no helper is set.
 */
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client
{
    public static class PhoneNumbersInfo
    {
        public static string PhoneNumberPattern
        {
            get
            {
                return SmsNumber.PhoneNumberHelper == null ? null : SmsNumber.PhoneNumberHelper.PhoneNumberPattern;
            }
        }
    }
}
