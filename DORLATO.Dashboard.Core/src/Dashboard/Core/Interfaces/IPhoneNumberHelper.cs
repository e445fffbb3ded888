namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// IPhoneNumberHelper defines method in order to format a phone number.
    /// </summary>
    public interface IPhoneNumberHelper
    {
        /// <summary>
        /// Patterns that numbers are matched against before conversion.
        /// </summary>
        string PhoneNumberPattern { get; }

        string SpecialNumberPattern { get; }

        string LocalNumberPattern { get; }

        /// <summary>
        /// Country code used when converting between local and international forms.
        /// </summary>
        string InternationalCode { get; set; }

        string FormatLocal(string number);

        string FormatNumber(string value);
        
        string FormatInternational(string value);

        string ToInternationalNumber(string value);

        string ToLocalNumber(string value);
    }
}
