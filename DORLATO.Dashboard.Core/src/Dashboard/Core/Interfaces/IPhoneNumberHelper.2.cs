/*
 * Supplies pattern strings for phone, special and local numbers and converts number strings
 * between local, international and formatted forms using a settable international code.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IPhoneNumberHelper
    {
        string PhoneNumberPattern { get; }

        string SpecialNumberPattern { get; }

        string LocalNumberPattern { get; }

        string FormatLocal(string number);

        string FormatNumber(string value);

        string InternationalCode { get; set; }

        string ToInternationalNumber(string value);

        string ToLocalNumber(string value);
    }
}
