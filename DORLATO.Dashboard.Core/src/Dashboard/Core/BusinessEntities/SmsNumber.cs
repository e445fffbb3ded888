/*
 * Represents an SMS address: either a phone number or an alphanumeric sender, plus a type and
 * numbering plan packed into one type byte. Assigning Number normalises it through a shared
 * IPhoneNumberHelper, created by the static constructor, and derives FormattedNumber according to
 * NumberType. Because of this, set NumberType (or call SetType) before Number. Equality and
 * hashing use only Number.
 */
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class SmsNumber : IUserNumber
    {
        private string _number;
        /// <summary>
        /// Set once in the static constructor, and only when the factory exposes helpers; every
        /// non-alphanumeric Number assignment and UpdateNumberType rely on it.
        /// </summary>
        public static IPhoneNumberHelper PhoneNumberHelper { get; private set; }

        public static bool operator ==(SmsNumber first, SmsNumber second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(SmsNumber first, SmsNumber second)
        {
            return !Equals(first, second);
        }

        public SmsNumberType NumberType { get; set; }
        public SmsNumberingPlan NumberingPlan { get; set; }

        public string Number
        {
            get { return _number; }
            set { UpdateNumber(value); }
        }

        [XmlIgnore]
        public string FormattedNumber { get; private set; }

        static SmsNumber()
        {
            if (Factory.Instance.Helpers != null)
            {
                PhoneNumberHelper = Factory.Instance.Helpers.CreatePhoneNumberHelper();
            }
        }
        /// <summary>
        /// Writes the field directly, so construction never calls the helper.
        /// </summary>
        public SmsNumber()
        {
            _number = string.Empty;
            NumberingPlan = SmsNumberingPlan.Isdn;
            NumberType = SmsNumberType.International;
        }

        /// <summary>
        /// Splits the type octet: bits 6-4 become the type and bits 3-0 the plan, and bit 7 is
        /// discarded. Example: 0x91 gives a type of 0x10 and a plan of 0x01.
        /// </summary>
        public void SetType(byte value)
        {
            NumberType = (SmsNumberType)(value & 0x70); // bits 654
            NumberingPlan = (SmsNumberingPlan)(value & 0x0F); // bits 3210
        }

        /// <summary>
        /// The inverse of SetType, with bit 7 always set: a type of 0x10 and a plan of 0x01 give
        /// 0x91.
        /// </summary>
        public byte GetByteType()
        {
            return (byte)(0x80
                        | (byte)NumberType
                        | (byte)NumberingPlan);
        }

        /// <summary>
        /// The result depends on the current NumberType: alphanumeric text is stored as given,
        /// while other numbers are converted to international form and then formatted.
        /// </summary>
        private void UpdateNumber(string value)
        {
            if (NumberType == SmsNumberType.AlphaNumeric)
            {
                _number = value;
                FormattedNumber = value;
            }
            else
            {
                _number = PhoneNumberHelper.ToInternationalNumber(value);
                if (NumberType == SmsNumberType.NetworkSpecific)
                {
                    FormattedNumber = PhoneNumberHelper.FormatLocal(Number);
                }
                else
                {
                    FormattedNumber = PhoneNumberHelper.FormatNumber(Number);
                }
            }
        }

        /// <summary>
        /// Both the special and the local pattern map to NetworkSpecific. FormattedNumber is not
        /// recomputed here, so assign Number again to refresh it.
        /// </summary>
        public void UpdateNumberType()
        {
            if (RegexHelper.IsRegexMatch(Number, PhoneNumberHelper.SpecialNumberPattern))
            {
                NumberType = SmsNumberType.NetworkSpecific;
            }
            else if (RegexHelper.IsRegexMatch(Number, PhoneNumberHelper.LocalNumberPattern))
            {
                NumberType = SmsNumberType.NetworkSpecific;
            }
            else
            {
                NumberType = SmsNumberType.International;
            }
        }

        /// <summary>
        /// Type and plan are ignored, so the same number with different types compares equal.
        /// </summary>
        public override int GetHashCode()
        {
            return Number == null ? 0 : Number.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            var compared = obj as SmsNumber;
            if (compared == null)
                return false;

            return Number == compared.Number;
        }
    }
}
