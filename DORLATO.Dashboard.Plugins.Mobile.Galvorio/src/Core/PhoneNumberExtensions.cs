using Factory = DORLATO.DashBoard.Core.Factory;

namespace Core
{
    /// <summary>
    /// Phone number formatting for the numbers sent to the router.
    /// </summary>
    internal static class PhoneNumberExtensions
    {
        /// <summary>
        /// The number in international format, as the client's phone number helper writes it.
        /// </summary>
        public static string FormatInternational(this string number)
        {
            return Factory.Instance.Helpers.CreatePhoneNumberHelper().FormatInternational(number);
        }
    }
}
